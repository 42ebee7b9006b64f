/*
 * Finds wizard definition types by reflecting over loaded assemblies whose full names start with a
 * prefix, and picks the one that best fits a tachograph type and country. Assemblies are cached in
 * static fields for each prefix; their exported types are filtered by base type and attribute into
 * type–attribute pairs. LocateFor scores each pair with WeightedMatch and returns the
 * highest-scoring type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Common.XCut.Interfaces;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public static class WizardLocater
    {
        private const string DefaultPrefix = "Fenmerex.WP";
        private static readonly Type WizardDefType = typeof (IWizardDefinition);

        private static string currentPrefix = string.Empty;
        private static IEnumerable<Assembly> assemblies;

        public static IEnumerable<Assembly> GetSYLELIAAssemblies(string prefix = DefaultPrefix)
        {
            // The cache is rebuilt only when it is empty or the prefix changes, and GetAssemblies
            // is called at that moment, so assemblies loaded later are missed until a different
            // prefix is requested.
            if (assemblies == null || prefix != currentPrefix)
            {
                currentPrefix = prefix;
                assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.StartsWith(currentPrefix));
            }
            return assemblies;
        }

        public static Type LocateFor(Type wizardType, ITachoType tachoType, string country)
        {
            if (wizardType == null)
                throw new ArgumentNullException("wizardType");

            if (tachoType == null)
                throw new ArgumentNullException("tachoType");

            if (String.IsNullOrWhiteSpace(country))
                throw new ArgumentException(String.Empty, "country");

            var wizards = GetWizardsWithAttribute<TachographWizardInfoAttribute>(wizardType);

            // Pairs that score zero are dropped and the highest score wins; OrderByDescending is
            // stable, so on a tie the first pair in enumeration order wins.
            var match = wizards.Select(pair => new{pair, weight = WeightedMatch(tachoType, country, pair.Attribute)}).Where(a => a.weight != 0)
                .OrderByDescending(a => a.weight).Select(a => a.pair.TargetType).FirstOrDefault();

            // With no scoring match, the requested wizard type itself is returned.
            return match ?? wizardType;
        }

        public static IEnumerable<Type> GetSYLELIAExportedTypes(string prefix = DefaultPrefix)
        {
            return GetSYLELIAAssemblies(prefix).SelectMany(asm => asm.GetExportedTypes(), (asm, t) => t);
        }

        public static IEnumerable<ITypeAttributePair<T>> GetTypesWithAttribute<T>(Type baseType = null) where T : Attribute
        {
            if (baseType == null)
                baseType = typeof (object);

            var attrType = typeof (T);

            // The attribute's type must equal T exactly, so attributes derived from T are skipped,
            // and inherited attributes are not read.
            var result = GetSYLELIAExportedTypes(DefaultPrefix).Where(t => baseType.IsAssignableFrom(t))
                .SelectMany(t => t.GetCustomAttributes(attrType, false), (t, attr) => new {t, attr})
                .Where(a => a.attr.GetType() == attrType).Select(a => new {a, attribute = (T) a.attr})
                .Select(a => new TypeAttributePair<T>(a.a.t, a.attribute));

            return result;
        }

        public static IEnumerable<ITypeAttributePair<T>> GetWizardsWithAttribute<T>(Type baseWizardType = null)
            where T : Attribute
        {
            if (baseWizardType == null)
                baseWizardType = WizardDefType;

            return GetTypesWithAttribute<T>(baseWizardType);
        }

        public static Type LocateFor<T>(ITachoType tachoType, string country) where T : IWizardDefinition
        {
            return LocateFor(typeof (T), tachoType, country);
        }

        /// <summary>
        /// Country match adds 512 and tacho id adds 256; a digital/analogue flag match adds 64 and
        /// returns, and otherwise radio style adds 32 and analogue plus DIL switches adds 4. For
        /// example, a matching country and tacho id give 768.
        /// </summary>
        private static uint WeightedMatch(ITachoType tachoType, string country, ITachographWizardInfo info)
        {
            var tempWeight = (uint) 0;
            if (info == null)
                return 0;

            // Entries are compared case-insensitively but are not trimmed, so "GB, FR" yields "
            // FR", which does not match "FR"; a blank Country list matches any country without
            // adding weight.
            var list = info.Country.Split(new[] {',', ';'});
            if (list.Any(c => country.ToLowerInvariant() == c.ToLowerInvariant()))
                tempWeight += 32*4*4;
            else if (!String.IsNullOrWhiteSpace(info.Country))
                return 0;

            if (tachoType.TachoId == info.Tacho)
                return tempWeight + 32*4*2;

            if (tachoType.IsDigital == info.IsDigital && tachoType.IsAnalogue == info.IsAnalogue)
                return tempWeight + 32*2;

            if (tachoType.IsRadioStyle == info.IsRadioStyle)
                tempWeight += 32;

            if (tachoType.IsAnalogue == info.IsAnalogue && tachoType.HasDilSwitches == info.HasDilSwitches)
                tempWeight += 4;

            return tempWeight;
        }
    }
}

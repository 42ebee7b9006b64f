/*
 * Rewrites a report definition in place so each Value element carrying a LocID attribute gets its
 * text from Utils.Translate, then returns the whole modified document as a TextReader.
 */
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.ViewContexts
    {
    using System;
    using System.IO;
    using System.Xml.Linq;
    using Resources;

    /// <summary>
    ///     <see cref="ReportPrintPreviewPageViewContext" />s localization helper methods
    /// </summary>
    public static class ReportPrintPreviewPageViewContext
    {
        /// <summary>
        ///     Localises the report definition.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">'Doc' Parameter can't be null!</exception>
        public static TextReader LocaliseReportDefinition(XDocument doc)
        {
            if (doc == null) throw new ArgumentNullException(nameof(doc), "'Doc' Parameter can't be null!");
            // A document without a root gives an empty reader instead of failing.
            if (doc.Root == null) return new StringReader(string.Empty);

            XNamespace rNameSpace = doc.Root.Name.Namespace;
            string prefix = doc.Root.GetPrefixOfNamespace("http://schemas.microsoft.com/SQLServer/reporting/reportdesigner");
            // Without a declared prefix for the designer namespace, LocID is matched as an
            // unqualified attribute.
            XNamespace rdfNameSpace = prefix == null ? XNamespace.None : doc.Root.GetNamespaceOfPrefix(prefix);
            foreach (XElement valueNode in doc.Descendants(rNameSpace + "Value"))
            {
                // Elements without attributes cannot carry LocID, so they are skipped early.
                if (!valueNode.HasAttributes) continue;
                XAttribute locIdAttribute = valueNode.Attribute(rdfNameSpace + "LocID");
                // Both the key and the current text go to Translate, and its result replaces the
                // text.
                if (locIdAttribute != null) valueNode.Value = Utils.Translate(locIdAttribute.Value, valueNode.Value);
            }
            return new StringReader(doc.ToString());
        }
    }
}

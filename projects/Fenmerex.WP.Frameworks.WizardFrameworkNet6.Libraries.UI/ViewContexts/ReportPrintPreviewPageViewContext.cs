/*
 * Translates a report definition's attributed Value elements in place, then returns the whole
 * document as a text reader.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.ViewContexts;

public static class ReportPrintPreviewPageViewContext
{
    public static TextReader LocaliseReportDefinition(XDocument doc)
    {
        if (doc == null) throw new ArgumentNullException(nameof(doc), "'Doc' Parameter can't be null!");
        // A document with no root yields an empty reader rather than an error.
        if (doc.Root == null) return new StringReader(string.Empty);

        XNamespace ns = doc.Root.Name.Namespace;
        // If the root declares no prefix for this namespace, loc is the empty namespace, so LocID
        // is matched as an unprefixed attribute.
        string prefix = doc.Root.GetPrefixOfNamespace("http://schemas.microsoft.com/SQLServer/reporting/reportdesigner");
        XNamespace loc = prefix == null ? XNamespace.None : doc.Root.GetNamespaceOfPrefix(prefix);

        foreach (XElement localisableNode in doc.Descendants(ns + "Value"))
        {
            if (!localisableNode.HasAttributes)
            {
                continue;
            }

            XAttribute locId = localisableNode.Attribute(loc + "LocID");
            if (locId != null)
            {
                localisableNode.Value = Utils.Translate(locId.Value, localisableNode.Value);
            }
        }

        return new StringReader(doc.ToString());
    }
}

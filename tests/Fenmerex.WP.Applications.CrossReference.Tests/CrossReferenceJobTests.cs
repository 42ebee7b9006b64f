/*
 * Checks that CrossReferenceModel searches with its SearchTerm and passes the provider's items
 * through. A hand-written provider double records the term it was given and returns one item that
 * echoes it.
 */
using System.Collections.Generic;
using System.Linq;
using Fenmerex.WP.Applications.CrossReference.Libraries.BL.Models;
using Fenmerex.WP.Applications.CrossReference.Libraries.DA;
using Fenmerex.WP.Applications.CrossReference.Libraries.DA.Interfaces;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.CrossReference.Tests
{
    [TestFixture]
    public class CrossReferenceJobTests
    {
        /// <summary>
        /// Records the last search term and returns exactly one item.
        /// </summary>
        private sealed class ProviderDouble : ICrossReferenceDataProvider
        {
            public string Term;
            public IEnumerable<ICrossReferencedItem> FindMatching(string searchTerm)
            {
                Term = searchTerm;
                // As the asserts show, the first argument becomes FenmerexPartNo and the third
                // VehicleManufacturer.
                return new[] { new CrossReferencedItem("FX-1", searchTerm, "MAN") };
            }
        }

        [Test]
        public void FindCrossReferencedParts_SearchesWithTheTypedTerm()
        {
            var provider = new ProviderDouble();
            var model = new CrossReferenceModel(provider) { SearchTerm = "A2C" };

            // Single() fails if the model drops the item or yields more than one.
            var item = model.GetList().Single();

            Assert.That(provider.Term, Is.EqualTo("A2C"));
            Assert.That(item.FenmerexPartNo, Is.EqualTo("FX-1"));
            Assert.That(item.VehicleManufacturer, Is.EqualTo("MAN"));
        }
    }
}

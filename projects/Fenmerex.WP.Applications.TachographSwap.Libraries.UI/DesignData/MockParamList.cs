/*
 * Builds a fixed design-time list of ten mock tachograph parameters, each paired with its
 * position, and exposes it through one collection property. The constructor fills the list once;
 * the property setter swaps in another collection without raising any change notification, so only
 * the collection's own add and remove events reach bindings. Each entry's int runs 0 to 9 and
 * matches its place in the list.
 */
using System;
using System.Collections.ObjectModel;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.UI.DesignData
{
    public class MockParamList
    {
        /// <summary>
        /// Backing store for the page of parameters; each Tuple holds a parameter and its
        /// zero-based row index.
        /// </summary>
        private ObservableCollection<Tuple<MockTachoParameter, int>> currentParameterSetSubDataPage;

        public MockParamList()
        {

            ObservableCollection<Tuple<MockTachoParameter, int>> mockParameterSet = new ObservableCollection<Tuple<MockTachoParameter, int>>();

            // This display value is 39 characters, over the 26-character limit in
            // MockTachoParameter, so this row gets the smaller scaled font while the other nine
            // keep the default.
            mockParameterSet.Add(new Tuple<MockTachoParameter, int>(new MockTachoParameter { DisplayValue = "mmmmmmmmmm mmmmmmmmmm mmmmmmmmmm mmmmmm", RDIDescription = "LabelTest0" }, 0));
            mockParameterSet.Add(new Tuple<MockTachoParameter, int>(new MockTachoParameter { DisplayValue = "test1", RDIDescription = "LabelTest1" }, 1));
            mockParameterSet.Add(new Tuple<MockTachoParameter, int>(new MockTachoParameter { DisplayValue = "test2", RDIDescription = "LabelTest2" }, 2));
            mockParameterSet.Add(new Tuple<MockTachoParameter, int>(new MockTachoParameter { DisplayValue = "test3", RDIDescription = "LabelTest3" }, 3));
            mockParameterSet.Add(new Tuple<MockTachoParameter, int>(new MockTachoParameter { DisplayValue = "test4", RDIDescription = "LabelTest4" }, 4));
            mockParameterSet.Add(new Tuple<MockTachoParameter, int>(new MockTachoParameter { DisplayValue = "test5", RDIDescription = "LabelTest5" }, 5));
            mockParameterSet.Add(new Tuple<MockTachoParameter, int>(new MockTachoParameter { DisplayValue = "test6", RDIDescription = "LabelTest6" }, 6));
            mockParameterSet.Add(new Tuple<MockTachoParameter, int>(new MockTachoParameter { DisplayValue = "test7", RDIDescription = "LabelTest7" }, 7));
            mockParameterSet.Add(new Tuple<MockTachoParameter, int>(new MockTachoParameter { DisplayValue = "test8", RDIDescription = "LabelTest8" }, 8));
            mockParameterSet.Add(new Tuple<MockTachoParameter, int>(new MockTachoParameter { DisplayValue = "test9", RDIDescription = "LabelTest9" }, 9));
            

            // Assigned through the property rather than the field; both paths end in the same
            // field.
            this.CurrentParameterSetSubDataPage = mockParameterSet;
        }


        public ObservableCollection<Tuple<MockTachoParameter, int>> CurrentParameterSetSubDataPage
        {
            get { return this.currentParameterSetSubDataPage; }
            set { this.currentParameterSetSubDataPage = value; }
        }
    }
}

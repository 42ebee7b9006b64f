/*
 * A WPF ContentControl for a list of DTC information items. Whenever its template is applied or
 * its DataContext changes, it checks whether the DataContext is a
 * PaginatedObservableCollection<IDTCInformation>. If it is, it finds the ListBox named "Options"
 * in the template and uses the collection as that ListBox's ItemsSource. The static constructor
 * points the default style key at this type, so its theme style and template are picked up.
 * BeginInit attaches the DataContextChanged handler, which reruns OnApplyTemplate, and any
 * exception raised while binding is caught and only written to debug output.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModelHelpers
{
    [TemplatePart(Name = "PART_Content", Type = typeof(ContentControl))]
    public class DTCInformationDisplay : ContentControl
    {
        #region Owned Fields

        /// <summary>
        /// Current working List Box - required for buildup of Custom DisplaY templates
        /// </summary>
        private ListBox _currentListBox = new ListBox();
        
        #endregion

        #region Constructor...

        static DTCInformationDisplay()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DTCInformationDisplay), new FrameworkPropertyMetadata(typeof(DTCInformationDisplay)));
        }
        #endregion

        #region Public Methods

        public override void BeginInit()
        {
            base.BeginInit();
            this.DataContextChanged +=new DependencyPropertyChangedEventHandler(DTCInformationDisplay_DataContextChanged);
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                if (this.DataContext != null)
                {
                    if (this.DataContext is PaginatedObservableCollection<IDTCInformation>)
                        BindCollectionData<IDTCInformation>();
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLine(exc.ToString());
            }
            
        }

        #region Private Methods
        private void BindCollectionData<T>()
        {
            if (this.DataContext != null)
            {
                ICollection<T> collection = (ICollection<T>)this.DataContext;
                //get the reference to the list box in the template...
                _currentListBox = (ListBox)this.Template.FindName("Options", this);

                if (_currentListBox != null)
                {
                    _currentListBox.ItemsSource = collection;                 
                }
            }
        }
        private void DTCInformationDisplay_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.OnApplyTemplate();
        }
        #endregion
        #endregion
    }
}

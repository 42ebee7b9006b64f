using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Models;
using Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Interfaces;
using System.Diagnostics;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6
{
    [TemplatePart(Name = "PART_Content", Type = typeof(ContentControl))]

    /// <summary>
    /// This class handles the hosting of menu buttons
    /// and components for rendering the menu buttons
    /// </summary>
    public class CustomMenuButtonDisplay : ContentControl
    {
        public delegate void CustomMenuButtonPressedHandler(object sender, RoutedEventArgs e);
        public event CustomMenuButtonPressedHandler MenuButtonPressed;

        /// <summary>
        /// Replaced by the template's "Options" part once a supported collection is bound; the
        /// initial instance is never shown.
        /// </summary>
        private ListBox _currentListBox = new ListBox();

        //Scale threshold below which the hosted buttons use a smaller font size.
        public static readonly DependencyProperty SmallFontScaleThresholdProperty = DependencyProperty.Register("SmallFontScaleThreshold", typeof(double), typeof(CustomMenuButtonDisplay));

        static CustomMenuButtonDisplay()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomMenuButtonDisplay), new FrameworkPropertyMetadata(typeof(CustomMenuButtonDisplay)));
            // Overrides the registration default so hosts get 60.0 unless they set a value.
            SmallFontScaleThresholdProperty.OverrideMetadata(typeof(CustomMenuButtonDisplay), new PropertyMetadata(60.0));
        }

        /// <summary>
        /// Scale threshold for Addressable Menu buttons. If the button's scale 
        /// is smaller than this value, then it will use a smaller displayed font size
        /// The value is normalized to assume the current screen, at the default resolution
        /// </summary>
        public double SmallFontScaleThreshold
        {
            get { return (double)GetValue(SmallFontScaleThresholdProperty); }
            set { SetValue(SmallFontScaleThresholdProperty, value); }
        }


        /// <summary>
        /// Subscribe for the onload upon data being passed to us
        /// </summary>
        public override void BeginInit()
        {
            base.BeginInit();
            // Rebinds when data arrives after the template is applied. The handler is removed
            // again once a binding succeeds, so later DataContext changes are ignored.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(this.CustomMenuButtonDisplayDataContextChanged);
        }

        /// <summary>
        /// Once the template has been applied, find the part
        /// called Options; and set the item source to this menu's
        /// list of buttons
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Any failure while binding, such as an item that is not the expected button type, is
            // written to debug output and swallowed so template application still completes.
            try
            {
                // Only these three paged collection types are bound; any other DataContext leaves
                // the list empty and the DataContextChanged handler stays subscribed.
                if (DataContext is PaginatedObservableCollection<ICustomButton>)
                {
                    BindCollectionData<ICustomButton>();
                }
                else if (DataContext is PaginatedObservableCollection<IWizardMenuButton>)
                {
                    BindCollectionData<IWizardMenuButton>();
                }
                else if (DataContext is PaginatedObservableCollection<SelectableButton>)
                {
                    BindSelectableCollectionData<SelectableButton>();
                }
            }
            catch (Exception ex) { Debug.WriteLine(ex.ToString()); }
        }

        /// <summary>
        /// Given a generic type of a collection;
        /// Set the current List box items source to the collection
        /// and subscribe for the button pressed event
        /// </summary>
        /// <typeparam name="T">The type of the collection of ICustomButton (or derrived) </typeparam>
        private void BindCollectionData<T>()
        {
            if (DataContext != null)
            {
                ICollection<T> buttons = (ICollection<T>)DataContext;

                // FindName returns null until the template holds a part named "Options", and the
                // cast throws if that part is not a ListBox.
                _currentListBox = (ListBox)Template.FindName("Options", this);
                if (_currentListBox != null)
                {
                    _currentListBox.ItemsSource = buttons;

                    if (_currentListBox.Items.Count > 0)
                    {
                        // Each item must be a CustomMenuButton; any other item makes o null and
                        // throws, which the catch in OnApplyTemplate swallows, leaving later items
                        // unsubscribed. Rebinding the same buttons adds a second Click handler, so
                        // one press would raise MenuButtonPressed twice.
                        foreach (var v in (System.Collections.IEnumerable)_currentListBox.Items)
                        {
                            CustomMenuButton o = v as CustomMenuButton;
                            o.Click += ButtonClicked;
                        }
                    }
                    // Unsubscribed only after the list part is found, so a DataContext set before
                    // the template exists is retried on the next change.
                    this.DataContextChanged -= CustomMenuButtonDisplayDataContextChanged;
                }
            }
        }
                
        /// <summary>
        /// Same binding as BindCollectionData, but each item is cast to SelectableButton.
        /// </summary>
        private void BindSelectableCollectionData<T>()
        {
            if (DataContext != null)
            {
                ICollection<T> buttons = (ICollection<T>)DataContext;

                _currentListBox = (ListBox)Template.FindName("Options", this);
                if (_currentListBox != null)
                {
                    _currentListBox.ItemsSource = buttons;

                    if (_currentListBox.Items.Count > 0)
                    {
                        foreach (var v in (System.Collections.IEnumerable)_currentListBox.Items)
                        {
                            // A non-SelectableButton item gives null and throws on the
                            // subscription below.
                            SelectableButton o = v as SelectableButton;
                            o.Click += ButtonClicked;
                        }
                    }
                    this.DataContextChanged -= CustomMenuButtonDisplayDataContextChanged;

                }
            }
        }


        /// <summary>
        /// Reapply the template upon DataContextChanged
        /// </summary>
        /// <param name="sender">Not Applicable</param>
        /// <param name="e">Not Applicable</param>
        private void CustomMenuButtonDisplayDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnApplyTemplate();
        }


        /// <summary>
        /// Relay the button click event to subscribers of our button
        /// </summary>
        /// <param name="sender">Passed through the sender</param>
        /// <param name="e">Passed through args</param>
        private void ButtonClicked(object sender, RoutedEventArgs e)
        {
            // The original button is passed on as the sender, so subscribers can read its
            // identifier or text.
            if (MenuButtonPressed != null) MenuButtonPressed(sender, e);
        }
    }
}

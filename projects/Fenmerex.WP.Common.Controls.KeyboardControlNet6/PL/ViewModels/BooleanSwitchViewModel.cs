/*
 * Keeps the state of a two-option switch as a Caliburn.Micro screen whose setters raise change
 * notifications so bound views refresh. SwitchPosition derives an inverted boolean from the
 * integer SwitchValue.
 */
using System;
using System.Collections.ObjectModel;
using Caliburn.Micro;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

public class BooleanSwitchViewModel : Screen
{
    string relatedParameter = string.Empty;
    int switchValue = 0;
    private ObservableCollection<string> options = new ObservableCollection<string>();

    /// <summary>
    /// Options[0] comes from Item1 and Options[1] from Item2, both upper-cased under the current
    /// culture; a null tuple or a null item throws here.
    /// </summary>
    public BooleanSwitchViewModel(Tuple<string,string> inputOptions)
    {
        options.Add(inputOptions.Item1.ToUpper());
        options.Add(inputOptions.Item2.ToUpper());
    }

    public string RelatedParameter
    {
        get { return relatedParameter; }
        set
        {
            relatedParameter = value;
            NotifyOfPropertyChange(() => RelatedParameter);
        }
    }

    /// <summary>
    /// Zero makes SwitchPosition true; any other value, such as 1 or -1, makes it false.
    /// </summary>
    public int SwitchValue
    {
        get => switchValue;
        set
        {
            switchValue = value;
            NotifyOfPropertyChange(() => SwitchValue);
        }
    }

    /// <summary>
    /// This property returns the value of the SwitchValue reversed
    /// For example: true will equal false
    /// </summary>
    public bool SwitchPosition => !Convert.ToBoolean(switchValue);


    public ObservableCollection<string> Options
    {
        get { return options; }
        set { options = value; }
    }
}

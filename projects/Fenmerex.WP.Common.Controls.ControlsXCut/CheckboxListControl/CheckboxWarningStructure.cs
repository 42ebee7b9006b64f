/*
 * Holds checkbox-list data: options with text, selection state and a ushort value, and warnings
 * whose Trigger tests such a value.
 */
namespace Fenmerex.WP.Common.Controls.ControlsXCut.CheckboxListControl
{
  using System;

  public class CheckboxWarning
  {
    public string WarningText { get; set; }
    public Func<ushort, bool> Trigger { get; set; }
    public bool Displayed { get; set; } = false;

    /// <summary>
    /// Keeps only the mask bits of a value and compares them with filter; with mask 0x06 and filter
    /// 0x02, 0x03 gives 0x02 (true) and 0x07 gives 0x06 (false).
    /// </summary>
    public static Func<ushort, bool> GetNewTrigger(ushort mask, ushort filter)
      => new Func<ushort, bool>(value => (value & mask) == filter);
  }

  public class CheckboxData
  {
    public string OptionText { get; set; }
    public bool OptionSelected { get; set; }
    public ushort NumericValue { get; set; }
  }
}

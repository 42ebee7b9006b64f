/*
 * Empty class whose type is the shared export contract for the plug-in attributes.
 */
namespace Fenmerex.WP.Common.Attributes
{
  public class EmptyBase
  {
    public EmptyBase()
    {
    }
  }
}

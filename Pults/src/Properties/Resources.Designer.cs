namespace Pults.Properties
{
  /// <summary>
  ///  A strongly-typed resource class, for looking up the object window's images.
  /// </summary>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  internal class Resources
  {
    private static System.Resources.ResourceManager resourceMan;

    internal static System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          resourceMan = new System.Resources.ResourceManager("Pults.Properties.Resources", typeof(Resources).Assembly);
        }
        return resourceMan;
      }
    }

    internal static System.Drawing.Bitmap flag_red
    {
      get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("flag_red"))); }
    }

    internal static System.Drawing.Bitmap flag_yellow1
    {
      get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("flag_yellow1"))); }
    }
  }
}

namespace Mongoose.WinStudio.Enums
{
  // kinds of validator the design environment can launch an editor for
  public enum ValTypes
  {
    Ole,
    Alphanum,
    List
  }

  // actions a tool button can ask of the design environment
  public enum WSActions
  {
    Undo,
    Redo,
    Save
  }

  // standard edit commands invoked on the design surface
  public enum DesignerInvokeAction
  {
    Cut,
    Copy,
    Paste,
    Delete,
    SelectAll
  }

  // colour themes of the design environment
  public enum Theme
  {
    Light,
    Dark
  }
}

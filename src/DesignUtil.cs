/*
 * Provides one shared event hub through which designer and IDE parts signal each other without
 * holding references to each other. A sender calls a Perform method on Dispatch.Instance. That
 * method packs its arguments into an event-args object where the event needs one, then raises the
 * matching event if any handler is attached and does nothing otherwise. Subscribers attach to the
 * public events of that same instance, so the handler lists are the only state the parts share.
 * Three small EventArgs classes carry fixed payloads: a keyboard message with its key data, a
 * designer on/off flag and an invoke action.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using Mongoose.WinStudio.Enums;

namespace Mongoose.WinStudio.Util
{
  // class for KeyStroke event
  public class KeyStrokeEventArgs : EventArgs
  {
    /// <summary>
    /// Both values are set only in the constructor and exposed through getters, so the args cannot
    /// change after they are raised; Message is a struct and is stored as a copy.
    /// </summary>
    Message message;
    Keys keyData;
    public KeyStrokeEventArgs(Message message, Keys keyData)
    {
      this.message = message;
      this.keyData = keyData;
    }

    public Message Message 
    {
      get {return message;}
    }
    public Keys KeyData 
    {
      get {return keyData;}
    }
  }

  // class for DesignerState event
  public class DesignerStateEventArgs : EventArgs
  {
    /// <summary>
    /// True or false as passed to PerformDesignerState; nothing else sets it.
    /// </summary>
    bool underDesign;
    public DesignerStateEventArgs(bool underDesign)
    {
      this.underDesign = underDesign;
    }

    public bool UnderDesign 
    {
      get {return underDesign;}
    }
  }

  // class for dispatching events to domain wide interested participants
  public class Dispatch
  {
    /// <summary>
    /// A static readonly field is initialized once when the type is first used. Together with the
    /// private constructor, this makes it the only Dispatch, so every sender and subscriber shares
    /// one set of handler lists.
    /// </summary>
    private static readonly Dispatch _instance = new Dispatch();

    public delegate void KeyStrokeEventHandler(object sender, KeyStrokeEventArgs e);
    public delegate void DesignerStateEventHandler(object sender, DesignerStateEventArgs e);
    public delegate void FocusedContentChangeEventHandler(object sender);
    public delegate void DesignerInvokeActionEventHandler(DesignerInvokeActionEventArgs e);
    /// <summary>
    /// This is the only delegate here that returns a value. PerformAcceleratorKeyPressed passes
    /// that value back, so the handler can report whether it handled the key.
    /// </summary>
    public delegate bool AcceleratorKeyPressedEventHandler(Keys keyData);
    public delegate void DesignerControlSizeChangeEventHandler();
    public delegate void DesignerFormSizeChangedEventHandler();
    public delegate void DesignerControlLocationChangeEventHandler();
    public delegate void SelectedPropertyGridChangedEventHandler(object sender, GridItem gi);
    public delegate void LaunchEditorFromNotifyContent(object objectToShow);
    public delegate void InitModalEditorsEventHandler(object sender, Button button, bool force);
    public delegate void RefreshObjectPropertyGridHandler();
    public delegate void ValidateGlobalObjectEventHandler(Type type);
    public delegate void ClearPropertyGridErrorsEventHandler(object sender);
    public delegate void SetPropertyGridErrorsEventHandler(object sender, ArrayList properties);
    public delegate void DesignerIdle();
    public delegate void ToolAction(ToolStripButton sender, WSActions action);
    public delegate void GlobalObjectsChangedEventHandler(string senderType);
    public delegate void FormDefinitionChangedEventHandler(object sender);
    public delegate void UserSettingsChangedEventHandler();
    public delegate void TabOrderModeChangedEventHandler(bool enter, bool isTabOrderAt);
    public delegate void ThemeChangedEventHandler(Theme theme);
    public delegate void MRUListChangedEventHandler();
    public delegate void PaintMdiChildEventHandler();
    public delegate void CheckScriptModifiedHandler();

    /// <summary>
    /// Field-like events take handlers through += and -=. The single instance keeps a reference to
    /// every attached handler for the life of the process, so a subscriber that goes away has to
    /// detach to be released.
    /// </summary>
    public event KeyStrokeEventHandler OnKeyStroke;
    public event DesignerStateEventHandler OnDesignerState;
    public event FocusedContentChangeEventHandler OnFocusedContentChange;
    public event DesignerInvokeActionEventHandler OnDesignerInvokeAction;
    public event DesignerControlSizeChangeEventHandler OnDesignerControlSizeChanged;
    public event DesignerFormSizeChangedEventHandler OnDesignerFormSizeChanged;
    public event DesignerControlLocationChangeEventHandler OnDesignerControlLocationChanged;
    public event SelectedPropertyGridChangedEventHandler OnPropertyGridItemChanged;
    public event InitModalEditorsEventHandler OnInitModalEditors;
    public event RefreshObjectPropertyGridHandler OnRefreshObjectPropertyGrid;
    public event ValidateGlobalObjectEventHandler OnValidateGlobalObject;
    public event ClearPropertyGridErrorsEventHandler OnClearPropertyGridErrors;
    public event SetPropertyGridErrorsEventHandler OnSetPropertyGridErrors;
    public event LaunchEditorFromNotifyContent OnLaunchEditorFromNotifyContent;
    public event DesignerIdle OnDesignerIdle;
    public event ToolAction OnToolAction;
    public event GlobalObjectsChangedEventHandler OnGlobalObjectsChanged;
    public event FormDefinitionChangedEventHandler OnFormDefinitionChanged;
    public event UserSettingsChangedEventHandler OnUserSettingsChanged;
    public event TabOrderModeChangedEventHandler OnTabOrderModeChanged;
    public event AcceleratorKeyPressedEventHandler OnAcceleratorKeyPressed;
    public event ThemeChangedEventHandler OnThemeChanged;
    public event MRUListChangedEventHandler OnMRUListChanged;
    public event PaintMdiChildEventHandler OnPaintMdiChild;
    public event CheckScriptModifiedHandler OnCheckScriptModified;
 
    /// <summary>
    /// Private, so no code outside the class can create a second hub with separate handler lists.
    /// </summary>
    private Dispatch() { }
    public static Dispatch Instance
    {
      get { return _instance; }
    }

    public void PerformDesignerIdle()
    {
      // An event with no attached handlers is null, and invoking it would throw
      // NullReferenceException; every Perform method uses this same guard.
      if (OnDesignerIdle != null)
        OnDesignerIdle();
    }

    public void PerformGlobalObjectsChanged(string senderType)
    {
      if (OnGlobalObjectsChanged != null)
        OnGlobalObjectsChanged(senderType);
    }

    public void PerformFormDefinitionChanged(object sender)
    {
      if (OnFormDefinitionChanged != null)
        OnFormDefinitionChanged(sender);
    }

    public void PerformLaunchEditorFromNotifyContent(object objectToShow)
    {
      if (OnLaunchEditorFromNotifyContent != null)
        OnLaunchEditorFromNotifyContent(objectToShow); 
    }

    public void PerformKeyStroke(object sender, Message msg, Keys keyData)
    {
      // The args object is built even when nobody listens, and the event is then skipped.
      KeyStrokeEventArgs e = new KeyStrokeEventArgs(msg, keyData);
      if (OnKeyStroke != null)
        OnKeyStroke(sender, e); 
    }

    public void PerformDesignerState(object sender, bool underDesign)
    {
      DesignerStateEventArgs e = new DesignerStateEventArgs(underDesign);
      if (OnDesignerState != null)
        OnDesignerState(sender, e); 
    }

    public void PerformFocusedContentChange(object sender)
    {
      if (OnFocusedContentChange != null)
        OnFocusedContentChange(sender); 
    }

    public void PerformDesignerInvokeAction(DesignerInvokeAction invokeAction)
    {
      DesignerInvokeActionEventArgs e = new DesignerInvokeActionEventArgs(invokeAction);
      if (OnDesignerInvokeAction != null)
        OnDesignerInvokeAction(e);
    }

    public void PerformDesignerFormSizeChanged()
    {
      if (OnDesignerFormSizeChanged != null)
        OnDesignerFormSizeChanged();
    }

    public void PerformDesignerControlSizeChanged()
    {
      if (OnDesignerControlSizeChanged != null)
        OnDesignerControlSizeChanged();
    }

    public void PerformDesignerControlLocationChanged()
    {
      if (OnDesignerControlLocationChanged != null)
        OnDesignerControlLocationChanged();
    }
    public void PerformPropertyGridItemChanged(object sender, GridItem gi)
    {
      if (OnPropertyGridItemChanged != null)
        OnPropertyGridItemChanged(sender, gi);
    }

    /// <summary>
    /// This overload forwards force as false, so callers that don't care about forcing can omit the
    /// flag.
    /// </summary>
    public void PerformInitModalEditors(object sender, Button button)
    {
      if (OnInitModalEditors != null)
        OnInitModalEditors(sender, button, false);     
    }

    public void PerformInitModalEditors(object sender, Button button, bool force)
    {
      if (OnInitModalEditors != null)
        OnInitModalEditors(sender, button, force);
    }

    public void PerformRefreshObjectPropertyGrid()
    {
      if (OnRefreshObjectPropertyGrid != null)
        OnRefreshObjectPropertyGrid();
    }

    public void PerformValidateGlobalObject(Type type)
    {
      if (OnValidateGlobalObject != null)
        OnValidateGlobalObject(type);
    }

    public void PerformClearPropertyGridErrors(object sender)
    {
      if (OnClearPropertyGridErrors != null)
        OnClearPropertyGridErrors(sender);
    }

    public void PerformSetPropertyGridErrors(object sender, ArrayList properties)
    {
      if (OnSetPropertyGridErrors != null)
        OnSetPropertyGridErrors(sender, properties);
    }

    public void PerformToolAction(ToolStripButton sender, string wsActionHashCode)
    {
      // Enum.Parse accepts a member name or a numeric string. It throws ArgumentException when the
      // text matches neither and ArgumentNullException on null. Parsing happens before the handler
      // check, so bad input fails even when no handler is attached.
      WSActions action = (WSActions)Enum.Parse(typeof(WSActions), wsActionHashCode);
      if (OnToolAction != null)
        OnToolAction(sender, action);
    }

    public void PerformUserSettingsChanged()
    {
      if (OnUserSettingsChanged != null)
        OnUserSettingsChanged();
    }

    public void PerformTabOrderModeChanged(bool enter, bool isTabOrderAt)
    {
      if (OnTabOrderModeChanged != null)
        OnTabOrderModeChanged(enter, isTabOrderAt);
    }

    public bool PerformAcceleratorKeyPressed(Keys keyData)
    {
      // Stays false when no handler is attached, so an unhandled key is reported as not consumed.
      bool consumed = false;
      if (OnAcceleratorKeyPressed != null)
        consumed = OnAcceleratorKeyPressed(keyData);
      return consumed;
    }

    public void PerformThemeChanged(Theme theme)
    {
      if (OnThemeChanged != null)
        OnThemeChanged(theme);
    }

    public void PerformMRUListChanged()
    {
      if (OnMRUListChanged != null)
        OnMRUListChanged();
    }

    public void PerformPaintMdiChild()
    {
      if (OnPaintMdiChild != null)
        OnPaintMdiChild();
    }

    public void PerformCheckScriptModified()
    {
      if (OnCheckScriptModified != null)
        OnCheckScriptModified();
    }
  }

  // class for DesignerInvokeAction event
  public class DesignerInvokeActionEventArgs : EventArgs
  {
    /// <summary>
    /// Holds the action passed to PerformDesignerInvokeAction, read through InvokeAction.
    /// </summary>
    DesignerInvokeAction invokeAction;
    public DesignerInvokeActionEventArgs(DesignerInvokeAction invokeAction)
    {
      this.invokeAction = invokeAction;
    }
    public DesignerInvokeAction InvokeAction
    {
      get { return invokeAction; }
    }
  }
}

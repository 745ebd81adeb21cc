/*
 * Tests the shared Dispatch hub by taking its single instance and following the same pattern in
 * each test: subscribe a handler, call the matching Perform method, unsubscribe in a finally
 * block, then assert on what the handler recorded. Because every test works on that one instance,
 * a handler left attached would leak into later tests. The accelerator test's first check and the
 * final no-listener test both assume that no handlers are attached. Asserts on recorded values
 * come after the finally, so handlers are detached before any check can fail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

using Mongoose.WinStudio.Enums;

namespace Mongoose.WinStudio.Util.Tests
{
  // tests of the one shared hub, kept in one class so that they never run side by side
  public class DispatchTests
  {
    /// <summary>
    /// xUnit builds a new DispatchTests object for each test, but this field always refers to the
    /// same Dispatch.Instance, so subscriptions outlive a test unless they are removed.
    /// </summary>
    Dispatch dispatch = Dispatch.Instance;

    [Fact]
    public void KeyStrokeHandlerGetsSenderMessageAndKeys()
    {
      object sender = new object();
      // The test only checks that the same Message arrives unchanged, so these particular field
      // values matter only for the equality check below.
      Message msg = Message.Create(IntPtr.Zero, 0x100, (IntPtr)65, IntPtr.Zero);
      object gotSender = null;
      KeyStrokeEventArgs got = null;
      // The handler copies the sender and the event args out to locals, so the asserts can run
      // after it is unsubscribed.
      Dispatch.KeyStrokeEventHandler handler = (s, e) => { gotSender = s; got = e; };
      dispatch.OnKeyStroke += handler;
      try
      {
        dispatch.PerformKeyStroke(sender, msg, Keys.Control | Keys.A);
      }
      finally
      {
        dispatch.OnKeyStroke -= handler;
      }
      Assert.Same(sender, gotSender);
      Assert.Equal(msg, got.Message);
      Assert.Equal(Keys.Control | Keys.A, got.KeyData);
    }

    [Fact]
    public void AcceleratorKeyAnswersFalseAloneElseLastHandlers()
    {
      // No handler is attached yet, so the expected answer is false.
      Assert.False(dispatch.PerformAcceleratorKeyPressed(Keys.F5));
      Keys got = Keys.None;
      // consume records the key and claims it by returning true; pass declines by returning false.
      Dispatch.AcceleratorKeyPressedEventHandler consume = k => { got = k; return true; };
      Dispatch.AcceleratorKeyPressedEventHandler pass = k => false;
      dispatch.OnAcceleratorKeyPressed += consume;
      try
      {
        // With consume as the only handler, the answer is its true, and got shows it really ran
        // with F5.
        Assert.True(dispatch.PerformAcceleratorKeyPressed(Keys.F5));
        Assert.Equal(Keys.F5, got);
        dispatch.OnAcceleratorKeyPressed += pass;
        // Now consume and pass are both attached in that order. Invoking a multicast delegate
        // yields the last handler's return value, so pass's false wins even though consume
        // returned true.
        Assert.False(dispatch.PerformAcceleratorKeyPressed(Keys.F5));
      }
      finally
      {
        // Both removals run even if an assert above failed, and removing a handler that was never
        // added has no effect.
        dispatch.OnAcceleratorKeyPressed -= consume;
        dispatch.OnAcceleratorKeyPressed -= pass;
      }
    }

    [Fact]
    public void DesignerStateHandlerGetsEnteringAndLeaving()
    {
      object sender = new object();
      List<bool> got = new List<bool>();
      // An Assert inside the handler throws out of PerformDesignerState if the sender differs, and
      // the finally still detaches it.
      Dispatch.DesignerStateEventHandler handler = (s, e) => { Assert.Same(sender, s); got.Add(e.UnderDesign); };
      dispatch.OnDesignerState += handler;
      try
      {
        dispatch.PerformDesignerState(sender, true);
        dispatch.PerformDesignerState(sender, false);
      }
      finally
      {
        dispatch.OnDesignerState -= handler;
      }
      // Entering then leaving must arrive in call order as true, false.
      Assert.Equal(new[] { true, false }, got);
    }

    [Fact]
    public void DesignerInvokeActionHandlerGetsTheAction()
    {
      DesignerInvokeActionEventArgs got = null;
      // This handler takes only the event args; no sender is passed for invoke actions.
      Dispatch.DesignerInvokeActionEventHandler handler = e => got = e;
      dispatch.OnDesignerInvokeAction += handler;
      try
      {
        dispatch.PerformDesignerInvokeAction(DesignerInvokeAction.Paste);
      }
      finally
      {
        dispatch.OnDesignerInvokeAction -= handler;
      }
      Assert.Equal(DesignerInvokeAction.Paste, got.InvokeAction);
    }

    [Fact]
    public void ToolActionParsesNameOrNumberAndThrowsOnOtherTextBeforeHandlers()
    {
      ToolStripButton button = new ToolStripButton();
      List<WSActions> got = new List<WSActions>();
      Dispatch.ToolAction handler = (b, a) => { Assert.Same(button, b); got.Add(a); };
      dispatch.OnToolAction += handler;
      try
      {
        // The text may be a WSActions member name, as in Redo, or its number.
        dispatch.PerformToolAction(button, "Redo");
        // WSActions numbers from zero, Undo 0, Redo 1, Save 2, so "2" becomes Save.
        dispatch.PerformToolAction(button, "2");
        // Text that is neither a name nor a number must throw. xUnit's Assert.Throws matches the
        // exact type, so this expects a plain ArgumentException, not a subclass.
        Assert.Throws<ArgumentException>(() => dispatch.PerformToolAction(button, "Bogus"));
        // A null string must throw ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => dispatch.PerformToolAction(button, null));
      }
      finally
      {
        dispatch.OnToolAction -= handler;
      }
      // Only Redo and Save are recorded, which shows the handler never ran for the two failing
      // texts: parsing fails before any handler is called.
      Assert.Equal(new List<WSActions> { WSActions.Redo, WSActions.Save }, got);
    }

    [Fact]
    public void InitModalEditorsPassesForceOnlyFromThreeArgumentForm()
    {
      object sender = new object();
      Button button = new Button();
      List<bool> got = new List<bool>();
      Dispatch.InitModalEditorsEventHandler handler = (s, b, force) =>
      {
        Assert.Same(sender, s);
        Assert.Same(button, b);
        got.Add(force);
      };
      dispatch.OnInitModalEditors += handler;
      try
      {
        // The two-argument overload must deliver force as false, and the three-argument call below
        // passes true through.
        dispatch.PerformInitModalEditors(sender, button);
        dispatch.PerformInitModalEditors(sender, button, true);
      }
      finally
      {
        dispatch.OnInitModalEditors -= handler;
      }
      Assert.Equal(new[] { false, true }, got);
    }

    [Fact]
    public void PropertyGridEventsCarryWhatWasPassed()
    {
      object sender = new object();
      // A real GridItem is taken from a PropertyGrid showing a Button, so the comparison below
      // checks an actual object rather than null.
      GridItem item = new PropertyGrid { SelectedObject = new Button() }.SelectedGridItem;
      ArrayList properties = new ArrayList { "Text" };
      List<object> got = new List<object>();
      // Each handler appends a tag and then its arguments to one shared list, so a single ordered
      // comparison checks which handler ran, in what order, and with which values.
      Dispatch.SelectedPropertyGridChangedEventHandler itemChanged = (s, gi) => got.AddRange(new object[] { "item", s, gi });
      Dispatch.RefreshObjectPropertyGridHandler refresh = () => got.Add("refresh");
      Dispatch.ClearPropertyGridErrorsEventHandler clear = s => got.AddRange(new object[] { "clear", s });
      Dispatch.SetPropertyGridErrorsEventHandler set = (s, p) => got.AddRange(new object[] { "set", s, p });
      Dispatch.ValidateGlobalObjectEventHandler validate = t => got.AddRange(new object[] { "validate", t });
      dispatch.OnPropertyGridItemChanged += itemChanged;
      dispatch.OnRefreshObjectPropertyGrid += refresh;
      dispatch.OnClearPropertyGridErrors += clear;
      dispatch.OnSetPropertyGridErrors += set;
      dispatch.OnValidateGlobalObject += validate;
      try
      {
        dispatch.PerformPropertyGridItemChanged(sender, item);
        dispatch.PerformRefreshObjectPropertyGrid();
        dispatch.PerformClearPropertyGridErrors(sender);
        dispatch.PerformSetPropertyGridErrors(sender, properties);
        dispatch.PerformValidateGlobalObject(typeof(Button));
      }
      finally
      {
        dispatch.OnPropertyGridItemChanged -= itemChanged;
        dispatch.OnRefreshObjectPropertyGrid -= refresh;
        dispatch.OnClearPropertyGridErrors -= clear;
        dispatch.OnSetPropertyGridErrors -= set;
        dispatch.OnValidateGlobalObject -= validate;
      }
      // Confirms the grid produced an item, so the sequence check is not just matching null
      // against null.
      Assert.NotNull(item);
      Assert.Equal(new object[] { "item", sender, item, "refresh", "clear", sender, "set", sender, properties,
        "validate", typeof(Button) }, got);
    }

    [Fact]
    public void DesignSurfaceEventsRaiseOnlyTheirOwn()
    {
      object sender = new object();
      List<object> got = new List<object>();
      // Every handler adds only its own tag. If a Perform call also raised some other event, an
      // extra tag would break the expected sequence.
      Dispatch.DesignerIdle idle = () => got.Add("idle");
      Dispatch.DesignerFormSizeChangedEventHandler formSize = () => got.Add("formSize");
      Dispatch.DesignerControlSizeChangeEventHandler controlSize = () => got.Add("controlSize");
      Dispatch.DesignerControlLocationChangeEventHandler location = () => got.Add("location");
      Dispatch.FocusedContentChangeEventHandler focus = s => got.AddRange(new object[] { "focus", s });
      Dispatch.PaintMdiChildEventHandler paint = () => got.Add("paint");
      dispatch.OnDesignerIdle += idle;
      dispatch.OnDesignerFormSizeChanged += formSize;
      dispatch.OnDesignerControlSizeChanged += controlSize;
      dispatch.OnDesignerControlLocationChanged += location;
      dispatch.OnFocusedContentChange += focus;
      dispatch.OnPaintMdiChild += paint;
      try
      {
        dispatch.PerformDesignerIdle();
        dispatch.PerformDesignerFormSizeChanged();
        dispatch.PerformDesignerControlSizeChanged();
        dispatch.PerformDesignerControlLocationChanged();
        dispatch.PerformFocusedContentChange(sender);
        dispatch.PerformPaintMdiChild();
      }
      finally
      {
        dispatch.OnDesignerIdle -= idle;
        dispatch.OnDesignerFormSizeChanged -= formSize;
        dispatch.OnDesignerControlSizeChanged -= controlSize;
        dispatch.OnDesignerControlLocationChanged -= location;
        dispatch.OnFocusedContentChange -= focus;
        dispatch.OnPaintMdiChild -= paint;
      }
      Assert.Equal(new object[] { "idle", "formSize", "controlSize", "location", "focus", sender, "paint" }, got);
    }

    [Fact]
    public void StudioWideEventsCarryWhatWasPassed()
    {
      object sender = new object();
      List<object> got = new List<object>();
      Dispatch.GlobalObjectsChangedEventHandler globals = t => got.AddRange(new object[] { "globals", t });
      Dispatch.FormDefinitionChangedEventHandler form = s => got.AddRange(new object[] { "form", s });
      Dispatch.UserSettingsChangedEventHandler settings = () => got.Add("settings");
      // The two flags are recorded in parameter order. Passing true, false below catches any swap
      // between them.
      Dispatch.TabOrderModeChangedEventHandler tabOrder = (enter, at) => got.AddRange(new object[] { "tabOrder", enter, at });
      Dispatch.ThemeChangedEventHandler theme = t => got.AddRange(new object[] { "theme", t });
      Dispatch.MRUListChangedEventHandler mru = () => got.Add("mru");
      Dispatch.LaunchEditorFromNotifyContent launch = o => got.AddRange(new object[] { "launch", o });
      Dispatch.CheckScriptModifiedHandler script = () => got.Add("script");
      dispatch.OnGlobalObjectsChanged += globals;
      dispatch.OnFormDefinitionChanged += form;
      dispatch.OnUserSettingsChanged += settings;
      dispatch.OnTabOrderModeChanged += tabOrder;
      dispatch.OnThemeChanged += theme;
      dispatch.OnMRUListChanged += mru;
      dispatch.OnLaunchEditorFromNotifyContent += launch;
      dispatch.OnCheckScriptModified += script;
      try
      {
        dispatch.PerformGlobalObjectsChanged("Variable");
        dispatch.PerformFormDefinitionChanged(sender);
        dispatch.PerformUserSettingsChanged();
        dispatch.PerformTabOrderModeChanged(true, false);
        dispatch.PerformThemeChanged(Theme.Dark);
        dispatch.PerformMRUListChanged();
        dispatch.PerformLaunchEditorFromNotifyContent(sender);
        dispatch.PerformCheckScriptModified();
      }
      finally
      {
        dispatch.OnGlobalObjectsChanged -= globals;
        dispatch.OnFormDefinitionChanged -= form;
        dispatch.OnUserSettingsChanged -= settings;
        dispatch.OnTabOrderModeChanged -= tabOrder;
        dispatch.OnThemeChanged -= theme;
        dispatch.OnMRUListChanged -= mru;
        dispatch.OnLaunchEditorFromNotifyContent -= launch;
        dispatch.OnCheckScriptModified -= script;
      }
      Assert.Equal(new object[] { "globals", "Variable", "form", sender, "settings", "tabOrder", true, false,
        "theme", Theme.Dark, "mru", "launch", sender, "script" }, got);
    }

    /// <summary>
    /// With no handler attached, each Perform call must return without throwing. The test passes a
    /// null button and a null grid item, and ignores the accelerator result.
    /// </summary>
    [Fact]
    public void EveryPerformWithNobodyListeningReturns()
    {
      dispatch.PerformKeyStroke(this, new Message(), Keys.A);
      dispatch.PerformAcceleratorKeyPressed(Keys.A);
      dispatch.PerformDesignerState(this, true);
      dispatch.PerformDesignerInvokeAction(DesignerInvokeAction.Cut);
      // "Undo" is valid text, so this call passes parsing and only tests the empty-handler path.
      dispatch.PerformToolAction(new ToolStripButton(), "Undo");
      dispatch.PerformInitModalEditors(this, null);
      dispatch.PerformInitModalEditors(this, null, true);
      dispatch.PerformPropertyGridItemChanged(this, null);
      dispatch.PerformRefreshObjectPropertyGrid();
      dispatch.PerformClearPropertyGridErrors(this);
      dispatch.PerformSetPropertyGridErrors(this, new ArrayList());
      dispatch.PerformValidateGlobalObject(typeof(object));
      dispatch.PerformDesignerIdle();
      dispatch.PerformDesignerFormSizeChanged();
      dispatch.PerformDesignerControlSizeChanged();
      dispatch.PerformDesignerControlLocationChanged();
      dispatch.PerformFocusedContentChange(this);
      dispatch.PerformPaintMdiChild();
      dispatch.PerformGlobalObjectsChanged("Variable");
      dispatch.PerformFormDefinitionChanged(this);
      dispatch.PerformUserSettingsChanged();
      dispatch.PerformTabOrderModeChanged(true, true);
      dispatch.PerformThemeChanged(Theme.Light);
      dispatch.PerformMRUListChanged();
      dispatch.PerformLaunchEditorFromNotifyContent(this);
      dispatch.PerformCheckScriptModified();
    }
  }
}

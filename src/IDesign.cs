/*
 * Declares the operations that a form-design environment offers to the rest of the program. These
 * cover tracking which forms and scripts are under design, opening editors, feeding and replaying
 * undo/redo, refreshing the property grid and showing or hiding tool panes. Only signatures appear
 * here, so the behavior belongs to whichever class implements the interface. The ref parameters
 * let an implementation hand a replaced object back through the caller's own variable.
 */
using System;
using Microsoft.Win32;
using System.Drawing.Design;
using System.Windows.Forms;

using Mongoose.WinStudio.Enums;

namespace Mongoose.WinStudio.Util
{
  public interface IDesign
  {
    bool IsFormUnderDesign(Control form);  
    void AbleIDE(bool able);
    /// <summary>
    /// Pairs with RemoveFormUnderDesign and IsFormUnderDesign, which all take the same Control to
    /// identify the form.
    /// </summary>
    void SetFormUnderDesign(Control form);
    void RemoveFormUnderDesign(Control form);
    void InitializeIDE();
    void DesignForm(Control form);
    void MessageFilterAdd();
    void SetParentShell(Control parentShell);
    void SetTheApplication(object theApplication);
    void SetModalEditorActive(bool active);
    /// <summary>
    /// Keyed by an int parent hash code, and read back through GetModalEditorEventRegistered with
    /// the same key.
    /// </summary>
    void SetModalEditorEventRegistered(int parentHashCode, bool registered);
    /// <summary>
    /// Each entry carries the object, the property name and both the value to restore on undo and
    /// the value to reapply on redo.
    /// </summary>
    void AddToUndoRedo(object originator, string property, object undoValue, object redoValue);

    bool GetModalEditorEventRegistered(int parentHashCode);
    /// <summary>
    /// Because parser is passed by ref, the implementation can replace the caller's object; the
    /// bool result is returned separately.
    /// </summary>
    bool LaunchEditOleValidator(ref object parser, object validator);
    bool LaunchEditAlphanumValidator(ref object parser, ValTypes valTypes);
    bool LaunchEditListValidatorParms(ValTypes valType, object form, object component, ref object parser);
    bool LaunchScriptNameAndParameters(ref object parser, object form, bool formScript);
    /// <summary>
    /// Modified is passed by ref, so the implementation can report a change back to the caller
    /// alongside the return value.
    /// </summary>
    bool LaunchEditorForInlineScript(object scriptType, object objectParser, object owningObject, ref bool Modified);
    bool LaunchStringsEditor(ref object wsString, string scopeInfo);
    bool LaunchComponentBaseEditor(ref object objectWSComponentBase, bool isPropertyClassExt, string scopeInfo);
    bool LaunchEventHandlerEditor(object objectResponseType, object parser, object form);
    bool LaunchVariableEditor(object objectVariable);
    bool LaunchComponentEditor(object objectFormComponent);
    bool LaunchDiagramShapePropertiesEditor(object form, object shape);

    void SaveObject(object toSave);
    void RefreshPropertyGrid();
    /// <summary>
    /// Looks up an object by an int hash code rather than by reference.
    /// </summary>
    object RetrieveObject(int objectHashCode);
    void UndoDesignAction();
    void RedoDesignAction();
    void DeleteUndoRedoQueue(string forForm);
    /// <summary>
    /// A form script is identified by both the form name and its Guid, as in IsScriptUnderDesign; a
    /// global script needs only its name.
    /// </summary>
    void ReleaseFormScriptUnderDesign(string formName, System.Guid formGuid);
    void ReleaseGlobalScriptUnderDesign(string scriptName);
    bool IsScriptUnderDesign(string formName, System.Guid formGuid);
    bool IsCurrentScriptDialogModeless();
    void ViewDesignToolbox(bool show);
    void ViewDesignObjectViewer(bool show);
    void ViewDesignFormProperties(bool show);
    void ViewDesignComponentProperties(bool show);
    void ViewDesignObjectProperties(bool show);
    bool IsSelectedComponentGrid();
    /// <summary>
    /// Total widths are returned as int, one for the left dock area and one for the right.
    /// </summary>
    int GetDockLeftTotalWidth();
    int GetDockRightTotalWidth();
  }
}

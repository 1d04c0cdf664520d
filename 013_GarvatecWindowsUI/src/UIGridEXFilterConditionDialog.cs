/*
 * Shows a modal dialog that wraps a filter editor so a user can edit one condition for a grid,
 * plus static helpers that map a comparison operator to a caption and to the number of values it
 * needs. A caller invokes EditCondition, which points the editor at the grid and copies the grid's
 * visual style onto it. It then blocks in ShowDialog until the OK or Cancel handler sets the
 * canceled flag and closes the form. Afterwards it copies the edited condition back only when OK
 * was pressed, and it releases the grid and condition references before returning.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;

namespace Garvatec.Windows.UI
{
  /// <summary>
  /// Displays a simple input dialog for a grid filter condition.
  /// </summary>
  public class UIGridEXFilterConditionDialog : Form
  {
    public UIGridEXFilterConditionDialog()
    {
      // Font handling runs after InitializeComponent, so the form's controls already exist when it
      // is applied.
      InitializeComponent();
      FormTools.ApplyOSFont(this);
    }

    /// <summary>
    /// Drops the grid and condition references once a dialog round is over, so the form does not
    /// keep them alive between calls.
    /// </summary>
    private void Cleanup()
    {
      m_Grid = null;
      filterEditor.FilterCondition = null;
    }

    /// <summary>
    /// Return the caption to use for a given comparison operator.
    /// </summary>
    /// <param name="conditionOperator"></param>
    /// <returns></returns>
    public static string OperatorCaption(ConditionOperator conditionOperator)
    {
      // Operators without a case here fall through to the enum member's own name.
      switch (conditionOperator)
      {
        case ConditionOperator.BeginsWith:
          return "Begins With";
        case ConditionOperator.Between:
          return "Is Between";
        case ConditionOperator.Contains:
          return "Contains";
        case ConditionOperator.EndsWith:
          return "Ends With";
        case ConditionOperator.Equal:
          return "Is Equal To";
        case ConditionOperator.GreaterThan:
          return "Is Greater Than";
        case ConditionOperator.GreaterThanOrEqualTo:
          return "Is Greater Than or Equal To";
        case ConditionOperator.In:
          return "Is In";
        case ConditionOperator.IsEmpty:
          return "Is Empty";
        case ConditionOperator.IsNull:
          return "Is Null";
        case ConditionOperator.LessThan:
          return "Is Less Than";
        case ConditionOperator.LessThanOrEqualTo:
          return "Is Less Than or Equal To";
        case ConditionOperator.NotBetween:
          return "Is Not Between";
        case ConditionOperator.NotContain:
          return "Does Not Contain";
        case ConditionOperator.NotEqual:
          return "Is Not Equal To";
        case ConditionOperator.NotIn:
          return "Is Not In";
        case ConditionOperator.NotIsEmpty:
          return "Is Not Empty";
        case ConditionOperator.NotIsNull:
          return "Is Not Null";
      }

      return Enum.GetName(typeof(ConditionOperator), conditionOperator);
    }

    /// <summary>
    /// Reports which operand inputs an operator uses. Between and NotBetween need both values
    /// (Between gives true, true), the empty and null tests need none, and every other listed
    /// operator needs only the first. Unknown operators report false for both.
    /// </summary>
    public static void ValuesRequired(ConditionOperator conditionOperator, out bool useFirstValue, out bool useSecondValue)
    {
      switch (conditionOperator)
      {
        case ConditionOperator.BeginsWith:
          useFirstValue = true;
          useSecondValue = false;
          break;
        case ConditionOperator.Between:
          useFirstValue = true;
          useSecondValue = true;
          break;
        case ConditionOperator.Contains:
          useFirstValue = true;
          useSecondValue = false;
          break;
        case ConditionOperator.EndsWith:
          useFirstValue = true;
          useSecondValue = false;
          break;
        case ConditionOperator.Equal:
          useFirstValue = true;
          useSecondValue = false;
          break;
        case ConditionOperator.GreaterThan:
          useFirstValue = true;
          useSecondValue = false;
          break;
        case ConditionOperator.GreaterThanOrEqualTo:
          useFirstValue = true;
          useSecondValue = false;
          break;
        case ConditionOperator.In:
          useFirstValue = true;
          useSecondValue = false;
          break;
        case ConditionOperator.IsEmpty:
          useFirstValue = false;
          useSecondValue = false;
          break;
        case ConditionOperator.IsNull:
          useFirstValue = false;
          useSecondValue = false;
          break;
        case ConditionOperator.LessThan:
          useFirstValue = true;
          useSecondValue = false;
          break;
        case ConditionOperator.LessThanOrEqualTo:
          useFirstValue = true;
          useSecondValue = false;
          break;
        case ConditionOperator.NotBetween:
          useFirstValue = true;
          useSecondValue = true;
          break;
        case ConditionOperator.NotContain:
          useFirstValue = true;
          useSecondValue = false;
          break;
        case ConditionOperator.NotEqual:
          useFirstValue = true;
          useSecondValue = false;
          break;
        case ConditionOperator.NotIn:
          useFirstValue = true;
          useSecondValue = false;
          break;
        case ConditionOperator.NotIsEmpty:
          useFirstValue = false;
          useSecondValue = false;
          break;
        case ConditionOperator.NotIsNull:
          useFirstValue = false;
          useSecondValue = false;
          break;
        default:
          useFirstValue = false;
          useSecondValue = false;
          break;
      }
    }

    /// <summary>
    /// Display the dialog with a particular filter condition that might be edited.
    /// </summary>
    /// <param name="baseGrid">The grid that will be filtered.</param>
    /// <param name="filter">On call, the initial condition to be displayed.  On successful return, the filter the user wants.</param>
    /// <returns>True if the user canceled, otherwise false</returns>
    public bool EditCondition(UIGridEX baseGrid, ref GridEXFilterCondition filter)
    {
      // The returned bool is inverted from the usual sense: true means the user canceled.
      Trace.TraceInformation("Edit Condition called with base grid {0} and current filter ({1}).", baseGrid, filter);

      m_Grid = baseGrid;
      // The editor takes its columns from the grid and mirrors the grid's style, so the condition
      // is shown as the grid would show it.
      filterEditor.SourceControl = baseGrid;
      filterEditor.FilterCondition = filter;
      filterEditor.VisualStyleManager = baseGrid.VisualStyleManager;
      filterEditor.VisualStyle = baseGrid.VisualStyle.ToCommon();

      Trace.TraceInformation("Prep finished, displaying dialog to user.");
      // Blocks until the form closes. The grid's top-level control is the owner, so the dialog
      // centres on it.
      ShowDialog(m_Grid.TopLevelControl);

      // The flag is set by the button handlers; on Cancel the caller's filter variable is left
      // untouched.
      if (!m_Canceled)
      {
        // The editor exposes a general filter condition type, so it is cast back to the grid's
        // condition type for the ref parameter.
        filter = (GridEXFilterCondition)filterEditor.FilterCondition;
        Trace.TraceInformation("User didn't cancel, so they get back the new filter ({0})", filter);
      }
      else
      {
        Trace.TraceInformation("User canceled, filter will remain as is.");
      }
      
      Cleanup();

      return m_Canceled;
    }

    /// <summary>
    /// Converts between the grid's VisualStyle enum and the editor's common style by member name,
    /// so both enums must share names for the getter to parse.
    /// </summary>
    public VisualStyle VisualStyle
    {
      get { return (VisualStyle)Enum.Parse(typeof(VisualStyle), filterEditor.VisualStyle.ToString()); }
      set { filterEditor.VisualStyle = value.ToCommon(); }
    }

    #region Private Members

    private GridEX m_Grid;
    /// <summary>
    /// Starts true, so a newly created dialog closed without pressing OK is reported as canceled.
    /// </summary>
    private bool m_Canceled = true;

    #endregion

    #region Local Event Handlers

    /// <summary>
    /// Also runs on Escape, because this button is the form's CancelButton.
    /// </summary>
    private void buttonCancel_Click(object sender, EventArgs e)
    {
      m_Canceled = true;
      Close();
    }

    /// <summary>
    /// Clearing the flag before Close is what makes EditCondition copy the edited condition back.
    /// </summary>
    private void buttonOk_Click(object sender, EventArgs e)
    {
      m_Canceled = false;
      Close();
    }

    #endregion

    #region Windows Form Designer generated code

    private IContainer components;
    private TableLayoutPanel tableLayoutControl;
    private TableLayoutPanel tableLayoutButtons;
    private Button btnCancel;
    private Button btnOk;
    private Janus.Windows.FilterEditor.FilterEditor filterEditor;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Only designer-owned components are released here.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out a two-row table: the filter editor fills the top row, and a 33-pixel bottom row
    /// holds OK and Cancel centred between two 50% spacer columns.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      tableLayoutControl = new TableLayoutPanel();
      tableLayoutButtons = new TableLayoutPanel();
      btnCancel = new Button();
      btnOk = new Button();
      filterEditor = new Janus.Windows.FilterEditor.FilterEditor();
      tableLayoutControl.SuspendLayout();
      tableLayoutButtons.SuspendLayout();
      SuspendLayout();
      // 
      // tableLayoutControl
      // 
      tableLayoutControl.AutoSize = true;
      tableLayoutControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      tableLayoutControl.ColumnCount = 1;
      tableLayoutControl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tableLayoutControl.Controls.Add(tableLayoutButtons, 0, 1);
      tableLayoutControl.Controls.Add(filterEditor, 0, 0);
      tableLayoutControl.Dock = DockStyle.Fill;
      tableLayoutControl.Location = new Point(0, 0);
      tableLayoutControl.Name = "tableLayoutControl";
      tableLayoutControl.RowCount = 2;
      tableLayoutControl.RowStyles.Add(new RowStyle());
      tableLayoutControl.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
      tableLayoutControl.Size = new Size(507, 197);
      tableLayoutControl.TabIndex = 0;
      // 
      // tableLayoutButtons
      // 
      tableLayoutButtons.ColumnCount = 4;
      tableLayoutButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      tableLayoutButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
      tableLayoutButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
      tableLayoutButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      tableLayoutButtons.Controls.Add(btnCancel, 2, 0);
      tableLayoutButtons.Controls.Add(btnOk, 1, 0);
      tableLayoutButtons.Dock = DockStyle.Fill;
      tableLayoutButtons.Location = new Point(0, 164);
      tableLayoutButtons.Margin = new Padding(0);
      tableLayoutButtons.Name = "tableLayoutButtons";
      tableLayoutButtons.RowCount = 1;
      tableLayoutButtons.RowStyles.Add(new RowStyle());
      tableLayoutButtons.Size = new Size(507, 33);
      tableLayoutButtons.TabIndex = 0;
      // 
      // btnCancel
      // 
      btnCancel.DialogResult = DialogResult.Cancel;
      btnCancel.Location = new Point(256, 3);
      btnCancel.Name = "btnCancel";
      btnCancel.Size = new Size(74, 27);
      btnCancel.TabIndex = 0;
      btnCancel.Text = "&Cancel";
      btnCancel.UseVisualStyleBackColor = true;
      btnCancel.Click += buttonCancel_Click;
      // 
      // btnOk
      // 
      btnOk.Location = new Point(176, 3);
      btnOk.Name = "btnOk";
      btnOk.Size = new Size(74, 27);
      btnOk.TabIndex = 1;
      btnOk.Text = "&OK";
      btnOk.UseVisualStyleBackColor = true;
      btnOk.Click += buttonOk_Click;
      // 
      // filterEditor
      // 
      filterEditor.AutomaticHeightResize = true;
      filterEditor.BackColor = Color.Transparent;
      filterEditor.Dock = DockStyle.Fill;
      filterEditor.Location = new Point(3, 3);
      filterEditor.MinSize = new Size(0, 0);
      filterEditor.Name = "filterEditor";
      filterEditor.ScrollMode = Janus.Windows.UI.Dock.ScrollMode.Both;
      filterEditor.ScrollStep = 15;
      filterEditor.Size = new Size(501, 158);
      // 
      // UIGridEXFilterConditionDialog
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      CancelButton = btnCancel;
      ClientSize = new Size(507, 197);
      Controls.Add(tableLayoutControl);
      FormBorderStyle = FormBorderStyle.FixedSingle;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "UIGridEXFilterConditionDialog";
      ShowIcon = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Edit Filter";
      tableLayoutControl.ResumeLayout(false);
      tableLayoutButtons.ResumeLayout(false);
      ResumeLayout(false);
      PerformLayout();
    }

    #endregion
  }
}

/*
 * Drives the pult editor's main form without user input: Editor reaches its private handlers and
 * fields by reflection and calls each handler as its event would. Tests make a simple or complex
 * pult through the project menu and add sensors by selecting control-tree nodes and pressing add.
 * They then check the pult's sensors, the saved flag, which controls are enabled, the property
 * grid and the script interpreter. Modal dialogs are answered through UiHelper.WhileModal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PultEditor;
using SensorControls;
using TypesAndInterfaces;
using Xunit;

namespace Tests
{
    public class PultEditorTests
    {
        /// <summary>
        /// The editor's menu and button handlers, called as the form's own events would.
        /// </summary>
        class Editor
        {
            public readonly PultEditorMainForm Form = new PultEditorMainForm();

            public Editor() { Form.Show(); }

            public object Call(string handler, object sender = null)
            {
                // A parameterless handler gets no arguments; any other gets the sender, or the
                // form when none is given, plus EventArgs.Empty, so it must take two parameters.
                // Its return value comes back, which Script uses.
                var method = typeof(PultEditorMainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
                return method.Invoke(Form, method.GetParameters().Length == 0 ? null : new object[] { sender ?? Form, EventArgs.Empty });
            }

            public T Field<T>(string name)
            {
                // Public is included here but not in SetField, so SetField reaches only non-public
                // fields.
                return (T)typeof(PultEditorMainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);
            }

            public void SetField(string name, object value)
            {
                typeof(PultEditorMainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Form, value);
            }

            public IPult Pult { get { return Field<IPult>("editpult"); } }

            public bool Saved { get { return Field<bool>("EditablePultIsSaved"); } }

            public bool CanEdit(params string[] controls)
            {
                // True when any named control is enabled, so Assert.False proves all are disabled.
                // Menu entries are ToolStripItems, not Controls, hence two paths.
                return controls.Any(name => Field<object>(name) is ToolStripItem ? Field<ToolStripItem>(name).Enabled : Field<Control>(name).Enabled);
            }

            public void AddEveryKind()
            {
                // Each child of the first root node is selected and added in turn, giving one
                // sensor per child in tree order.
                var tree = Field<TreeView>("treeViewControls");
                foreach (TreeNode node in tree.Nodes[0].Nodes)
                {
                    tree.SelectedNode = node;
                    Call("buttonAddElement_Click");
                }
            }

            public int Script(string line)
            {
                // The line is split on single spaces into ListScript before the interpreter runs.
                // The tests expect 0 on success, 1 for an unknown command, and 2 for a missing or
                // non-numeric parameter or when no pult exists yet.
                SetField("ListScript", line.Split(' ').ToList());
                return (int)Call("AnalysAndMakeScrypt");
            }
        }

        static List<ISensor> Sensors(IPult pult)
        {
            return Enumerable.Range(0, pult.GetNumsOfSensors()).Select(i => (ISensor)pult.GetSensor(i)).ToList();
        }

        static readonly Type[] EveryKind = { typeof(AlarmSensor), typeof(OnOffSensor), typeof(AnalogSensor),
            typeof(DiscreteControl), typeof(AnalogControl), typeof(DiscreteControlMBY8) };

        [Fact]
        public void NewPultsGetOneSensorOfEachKindAndSaveAndOpenAgain()
        {
            UiHelper.Run(() =>
            {
                var editor = new Editor();
                // The complex pult is made, filled and closed only to show that closing disables
                // saving.
                editor.Call("MenuProjectMakeComplex_Click_1");
                Assert.Equal("Complex", editor.Pult.GetPultTypeName());
                editor.AddEveryKind();
                Assert.Equal(EveryKind, Sensors(editor.Pult).Select(s => s.GetType()));
                // Marking it saved lets the close go ahead without the save question the unsaved
                // test answers.
                editor.SetField("EditablePultIsSaved", true);
                editor.Call("MenuFileClose_Click");
                Assert.False(editor.CanEdit("MenuFileSave", "MenuFileSaveAs"));

                editor.Call("MenuProjectMakeSimple_Click");
                Assert.Equal("Simple", editor.Pult.GetPultTypeName());
                editor.AddEveryKind();
                var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pfs");
                // Setting the last save path makes MenuFileSave write to this temporary file,
                // which is loaded again below.
                editor.SetField("LastPathSavedPult", file);
                editor.Call("MenuFileSave_Click");
                var names = Sensors(editor.Pult).Select(s => s.GetSensorName()).ToList();
                editor.Call("MenuFileClose_Click");
                // editpult is read as a Form here and as IPult elsewhere; after closing it must be
                // null.
                Assert.Null(editor.Field<Form>("editpult"));

                // A fresh SimplePult loads the file; types and names must return in the same
                // order.
                var opened = new Pults.SimplePult();
                opened.LoadPult(file);
                File.Delete(file);
                Assert.Equal(EveryKind, Sensors(opened).Select(s => s.GetType()));
                Assert.Equal(names, Sensors(opened).Select(s => s.GetSensorName()));
                editor.Form.Close();
            });
        }

        static string[] GridCategories(PropertyGrid grid)
        {
            // Walks up to the root, whose children are the top-level category rows.
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            return root.GridItems.Cast<GridItem>().Select(item => item.Label).ToArray();
        }

        [Fact]
        public void ClosingAnUnsavedPultWithoutSavingLeavesNothingToAddRemoveOrSave()
        {
            UiHelper.Run(() =>
            {
                var editor = new Editor();
                editor.Call("MenuProjectMakeSimple_Click");
                editor.Field<TreeView>("treeViewControls").SelectedNode = null;
                // With no node selected, adding must add nothing.
                editor.Call("buttonAddElement_Click");
                Assert.Equal(0, editor.Pult.GetNumsOfSensors());

                editor.SetField("EditablePultIsSaved", true);
                var grid = editor.Field<PropertyGrid>("propertyGrid1");
                // Raises the grid's change event as an edit would; the editor must then clear its
                // saved flag.
                typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new PropertyValueChangedEventArgs(null, null) });
                Assert.False(editor.Saved);

                // Answering No drops the pult unsaved, so add, remove and save must all be
                // disabled.
                UiHelper.WhileModal(form => form.DialogResult = DialogResult.No, () => editor.Call("MenuFileClose_Click"));
                Assert.Null(editor.Field<Form>("editpult"));
                Assert.False(editor.CanEdit("buttonAddElement", "buttonRemoveElement", "MenuFileSave", "MenuFileSaveAs"));
                editor.Form.Close();
            });
        }

        [Fact]
        public void PropertyGridShowsTheSelectedSensorAfterThePult()
        {
            UiHelper.Run(() =>
            {
                var editor = new Editor();
                editor.Call("MenuProjectMakeSimple_Click");
                editor.AddEveryKind();
                var grid = editor.Field<PropertyGrid>("propertyGrid1");
                // The handler takes the selected object as sender; pult, sensor 0, then pult
                // checks that the grid switches both ways.
                editor.Call("Pult_SelectNewComponent", editor.Pult);
                editor.Call("Pult_SelectNewComponent", editor.Pult.GetSensor(0));
                Assert.Equal(new[] { "Свойства датчика" }, GridCategories(grid));
                editor.Call("Pult_SelectNewComponent", editor.Pult);
                Assert.Equal(new[] { "Свойства пульта" }, GridCategories(grid));
                editor.Form.Close();
            });
        }

        static void TypeIntoCell(DataGridView grid, int column, string text)
        {
            // Always edits row 0; BeginEdit(true) selects the cell text, and EndEdit commits the
            // typed text through the grid's own parsing and checks.
            grid.CurrentCell = grid.Rows[0].Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        [Fact]
        public void AddressTableRewritesTheSensorsAndTheMap()
        {
            UiHelper.Run(() =>
            {
                var editor = new Editor();
                editor.Call("MenuProjectMakeSimple_Click");
                editor.AddEveryKind();
                editor.SetField("EditablePultIsSaved", true);
                var messages = new List<string>();
                UiHelper.WhileModal(form =>
                {
                    // Any other modal form has its title recorded and is closed, letting the
                    // handler go on.
                    if (!(form is AddressTableForm)) { messages.Add(form.Text); form.Close(); return; }
                    var grid = UiHelper.Find<DataGridView>(form, "dataGridViewSensors");
                    Assert.Equal(6, grid.Rows.Count);
                    TypeIntoCell(grid, 2, "12");
                    TypeIntoCell(grid, 4, "13");
                    // Non-numeric text must be refused: the cell keeps 12 and one error form
                    // opens.
                    TypeIntoCell(grid, 2, "abc");
                    Assert.Equal("12", grid.Rows[0].Cells[2].Value);
                    form.Close();
                }, () => editor.Call("EditAdrMapToolStripMenuItem_Click"));

                Assert.Equal(new[] { "Ошибка!" }, messages);
                Assert.False(editor.Saved);
                var sensors = Sensors(editor.Pult);
                Assert.Equal(EveryKind, sensors.Select(s => s.GetType()));
                Assert.Equal(12, sensors[0].GetRegNumCur());
                Assert.Equal(13, sensors[0].GetRegNumMem());
                // The map must hold exactly the distinct current and memory registers of all
                // sensors, compared sorted.
                var used = sensors.SelectMany(s => new[] { s.GetRegNumCur(), s.GetRegNumMem() }).Distinct();
                Assert.Equal(used.OrderBy(a => a), editor.Pult.GetAdrMap().OrderBy(a => a));
                var file = Path.GetTempFileName();
                editor.Pult.SavePult(file);
                Assert.Contains("<TypeSensor>SensorControls.DiscreteControlMBY8</TypeSensor>", File.ReadAllText(file));
                File.Delete(file);
                editor.Form.Close();
            });
        }

        [Fact]
        public void ScriptsActOnTheSensorsAndReportUnknownCommandsAndMissingParameters()
        {
            UiHelper.Run(() =>
            {
                var editor = new Editor();
                Assert.Equal(2, editor.Script("$add as 3"));
                editor.Call("MenuProjectMakeSimple_Click");
                editor.SetField("EditablePultIsSaved", true);
                // $add as 3 adds three AlarmSensors and clears the saved flag.
                Assert.Equal(0, editor.Script("$add as 3"));
                Assert.Equal(3, editor.Pult.GetNumsOfSensors());
                Assert.All(Sensors(editor.Pult), s => Assert.IsType<AlarmSensor>(s));
                Assert.False(editor.Saved);

                Assert.Equal(0, editor.Script("$saac 5"));
                Assert.All(Sensors(editor.Pult), s => Assert.Equal(5, s.GetRegNumCur()));
                // GetAdrMap is compared in its own order: every current register at 5 gives 5, 0,
                // and $samz 7 then gives 7, 5.
                Assert.Equal(new[] { 5, 0 }, editor.Pult.GetAdrMap());
                Assert.Equal(0, editor.Script("$samz 7"));
                Assert.Equal(new[] { 7, 5 }, editor.Pult.GetAdrMap());

                Assert.Equal(0, editor.Script("$rba 5"));
                // $rba 5 leaves NumCur 0, 1 and 2 in index order.
                Assert.Equal(new byte[] { 0, 1, 2 }, Sensors(editor.Pult).Select(s => s.GetNumCur()));

                Assert.Equal(1, editor.Script("$unknown 5"));
                Assert.Equal(2, editor.Script("$saac"));
                Assert.Equal(2, editor.Script("$rba x"));

                // Validation must end with its success line after all the script changes.
                editor.Call("btnValidate_Click");
                var lines = editor.Field<ListBox>("listBoxValidating").Items.Cast<string>();
                Assert.Equal("Finish validating ok!", lines.Last());
                editor.Form.Close();
            });
        }
    }
}

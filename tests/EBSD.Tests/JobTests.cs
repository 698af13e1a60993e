/*
 * Drives the real application end to end, acting through menus, buttons, grid cells and page
 * script. The constructor queues the assembly's entry point on one shared STA thread and waits for
 * the main window and both WebView2 pages to be ready. Private fields are reached by reflection,
 * and UI work is marshalled with Invoke or BeginInvoke. Results are awaited until the console,
 * out.rho_theta.txt and the grid agree. Dispose cancels leftover modal dialogs, detaches and kills
 * Python, closes the window, waits for Main to return and deletes the temporary folder. Tests run
 * one at a time, since the assembly disables parallelization.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EBSD.Tests
{
    // 各ジョブを、Program が作るとおりの Form_MainWindow で、メニュー・ボタン・表・ページのメッセージから行う
    public sealed class JobTests : IDisposable
    {
        // 描くバンド (θ, ρ)：ρ は size = 256 の画素。最後の1本は最初の2本の交点と次の2本の交点を通る
        private static readonly double[][] Bands = { new[] { 15.0, 20 }, new[] { 100.0, 10 }, new[] { 55.0, -45 }, new[] { 140.0, -30 }, new[] { 161.6805, -12.1595 } };

        // Mono の WindowsFormsSynchronizationContext は最初のUIスレッドに投げるので、全テストで1つのスレッドが Program.Main を順に実行する
        private static readonly BlockingCollection<Action> Mains = StartUiThread();
        /// <summary>
        /// Each queued action runs to completion before the next is taken, so a Main queued by one
        /// test starts only after the previous test's message loop has returned.
        /// </summary>
        private static BlockingCollection<Action> StartUiThread()
        {
            var queue = new BlockingCollection<Action>();
            // Background, so a Main that never returns does not keep the test process alive.
            var thread = new Thread(() => { foreach (Action main in queue.GetConsumingEnumerable()) main(); }) { IsBackground = true };
            // The apartment state must be set before Start; WinForms and WebView2 need an STA
            // thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return queue;
        }

        /// <summary>
        /// Each test gets its own random folder; the pattern and its ".out" output folder go under
        /// it, and Dispose deletes it recursively.
        /// </summary>
        private readonly string _Dir = Path.Combine(Path.GetTempPath(), "O'" + Path.GetRandomFileName()); // フォルダ名に「'」があっても動く
        /// <summary>
        /// Set by the queued action once Main returns, that is, once the main window has closed;
        /// Close tests and Dispose wait on it.
        /// </summary>
        private readonly ManualResetEventSlim _Closed = new ManualResetEventSlim();
        private readonly Form_MainWindow _Form;

        public JobTests()
        {
            Directory.CreateDirectory(_Dir);
            // Add only queues Main and returns at once; the window is found by polling below.
            Mains.Add(() =>
            {
                typeof(Form_MainWindow).Assembly.EntryPoint.Invoke(null, null);
                _Closed.Set();
            });
            // A handle is required because Invoke and BeginInvoke on a form without one throw.
            _Form = Until(() => Application.OpenForms.OfType<Form_MainWindow>().FirstOrDefault(f => f.IsHandleCreated));
            // Waits until both pages have loaded their scripts, so every test can call page
            // functions right away.
            Until(() => Script("webView2_Editor", "typeof setText") == "\"function\"" && Script("webView2_Graph", "typeof graph_updateAll") == "\"function\"");
        }

        public void Dispose()
        {
            // 失敗したテストが残したダイアログを閉じてから終了する
            if (!_Closed.IsSet) Ui(() => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.DialogResult = DialogResult.Cancel));
            // Skipped when a test already closed the window, since EndPython would then Invoke on
            // a closed form.
            if (!_Closed.IsSet) Close();
            Until(() => _Closed.IsSet);
            // Runs only after Main has returned.
            Directory.Delete(_Dir, true);
        }

        #region 道具
        /// <summary>
        /// Polls get every 100 ms until it yields non-null, for up to 60 seconds. Exceptions in the
        /// first 60 seconds count as "not yet"; after that, an exception escapes the filter, and a
        /// null result throws TimeoutException.
        /// </summary>
        private static T Until<T>(Func<T> get) where T : class
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    T value = get();
                    if (value != null) return value;
                }
                catch (Exception) when (watch.Elapsed.TotalSeconds < 60) { }
                if (watch.Elapsed.TotalSeconds > 60) throw new TimeoutException();
                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Maps true to the non-null "" and false to null, so the generic Until returns as soon as
        /// the condition holds.
        /// </summary>
        private static void Until(Func<bool> condition) => Until(() => condition() ? "" : null);

        /// <summary>
        /// Invoke runs on the UI thread and blocks until done, so it must not be used for anything
        /// that opens a modal dialog.
        /// </summary>
        private T Ui<T>(Func<T> func) => (T)_Form.Invoke(func);
        private void Ui(Action action) => _Form.Invoke(action);
        // モーダルダイアログを出すかもしれない操作は待たずに投げる
        private void Post(Action action) => _Form.BeginInvoke(action);
        /// <summary>
        /// Walks up the base types because GetField with NonPublic does not return private fields
        /// declared on a base class. The loop has no end test, so the name must exist somewhere in
        /// the chain.
        /// </summary>
        private static object Field(object obj, string name)
        {
            for (Type type = obj.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null) return field.GetValue(obj);
            }
        }
        private T Get<T>(string name) => (T)Field(_Form, name);
        /// <summary>
        /// Posted, because the click may open a modal dialog that would block an Invoke.
        /// </summary>
        private void Click(string name) => Post(() => Get<ToolStripItem>(name).PerformClick());
        // ボタンと表は「編集」タブにある
        private DataGridView ShowTable()
        {
            // Index 1 is the edit tab, which holds the grid and the buttons.
            Get<TabControl>("tabControl1").SelectedIndex = 1;
            return Get<DataGridView>("dataGridView1");
        }
        /// <summary>
        /// The tab switch and the click share one posted action, because Button.PerformClick does
        /// nothing while the button cannot be selected, as on a hidden tab page.
        /// </summary>
        private void Press(string name) => Post(() =>
        {
            ShowTable();
            Get<Button>(name).PerformClick();
        });

        // Mono では Dispose や Kill の後も Python の出力（最後の null）が届き、閉じた窓に BeginInvoke してテストのプロセスを落とすので、
        // 窓を閉じる前に、窓への受け渡しを外して Python を終わらせる
        private void EndPython(bool kill = true)
        {
            Process python = Ui(() => Get<Process>("python"));
            if (python == null) return;
            // Clearing the event delegate fields stops Python output from being forwarded to the
            // window.
            foreach (string name in new[] { "OutputDataReceived", "ErrorDataReceived" })
                typeof(Process).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(python, null);
            // kill: false leaves the process running, so the application itself must end it.
            if (!kill) return;
            if (!python.HasExited) python.Kill();
            // Waits so the process is gone before the window is closed.
            python.WaitForExit();
        }
        private void Close()
        {
            EndPython();
            // Posted because closing may ask a question in a message box.
            Post(() => _Form.Close());
        }

        /// <summary>
        /// The script is started on the UI thread, but Result blocks only the test thread. The
        /// result is JSON, so strings come back quoted, e.g. "\"function\"".
        /// </summary>
        private string Script(string webView, string script) => Ui(() => Get<WebView2>(webView).ExecuteScriptAsync(script)).Result;
        private string Console => Ui(() => Get<RichTextBox>("richTextBox1").Text);
        private bool Enabled(string name) => Ui(() => Get<ToolStripItem>(name).Enabled);
        /// <summary>
        /// The application names its output folder after the opened file plus ".out".
        /// </summary>
        private string OutputDirectory => Path.Combine(_Dir, "p.tif.out");
        /// <summary>
        /// Uses the form's own private conversion, so editor text can be compared inside the page
        /// against an exact script literal.
        /// </summary>
        private string Js(string text) => Ui(() => (string)typeof(Form_MainWindow).GetMethod("ToJavascriptString", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_Form, new object[] { text }));
        private static string ManualPath
        {
            get
            {
                // Reads manual_path from the application's settings by reflection, matching the
                // path the application opens.
                object settings = typeof(Form_MainWindow).Assembly.GetType("EBSD.Properties.Settings").GetProperty("Default").GetValue(null);
                return (string)settings.GetType().GetProperty("manual_path").GetValue(settings);
            }
        }

        // モーダルダイアログ（MessageBox, Form_AddBand, OpenFileDialog）が開くのを待つ
        private Form Dialog(string typeName) =>
            Until(() => Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible)));
        /// <summary>
        /// Setting DialogResult closes the modal box; its text stays in the private field
        /// msgbox_text afterwards.
        /// </summary>
        private string Answer(DialogResult result)
        {
            Form box = Dialog("MessageBoxForm");
            Ui(() => box.DialogResult = result);
            return (string)Field(box, "msgbox_text");
        }

        // 明るいバンドを描いた 300×300 の RGB TIFF
        private string Pattern()
        {
            // Band coordinates are in units of a 256-pixel image, so positions and the 8-unit pen
            // width are scaled by 300/256.
            string path = Path.Combine(_Dir, "p.tif");
            using (var bmp = new Bitmap(300, 300, PixelFormat.Format24bppRgb))
            using (var g = Graphics.FromImage(bmp))
            using (var pen = new Pen(Color.FromArgb(120, 120, 120), 8 * 300f / 256))
            {
                g.Clear(Color.FromArgb(60, 60, 60));
                g.SmoothingMode = SmoothingMode.AntiAlias;
                foreach (double[] band in Bands)
                {
                    // For band (15, 20), rho = 20 · 300 / 256 = 23.4375 pixels.
                    double t = band[0] * Math.PI / 180, rho = band[1] * 300 / 256;
                    // Foot of the perpendicular from the centre; y is subtracted because image
                    // rows grow downward. For (15, 20): x ≈ 150 + 22.64 = 172.64 and y ≈ 150 −
                    // 6.07 = 143.93.
                    float x = (float)(150 + rho * Math.Cos(t)), y = (float)(150 - rho * Math.Sin(t));
                    // (sin t, cos t) is perpendicular to (cos t, −sin t), and 400 pixels each way
                    // overshoots the 300-pixel image, so every line crosses the whole image.
                    float dx = (float)(400 * Math.Sin(t)), dy = (float)(400 * Math.Cos(t));
                    g.DrawLine(pen, x - dx, y - dy, x + dx, y + dy);
                }
                bmp.Save(path, ImageFormat.Tiff);
            }
            return path;
        }

        // ファイル > 回折ファイルを開く で、ファイルダイアログにパスを入れて開く
        private void Open(string path)
        {
            // The file dialog's visible form is found by its type name, and its owner field holds
            // the FileDialog whose private controls are filled in and clicked as a user would.
            Click("toolStripMenuItem_回折ファイルを開く");
            var dialog = Field(Dialog("DialogForm"), "owner");
            Ui(() =>
            {
                ((ComboBox)Field(dialog, "fileNameComboBox")).Text = path;
                ((Button)Field(dialog, "openSaveButton")).PerformClick();
            });
        }
        private void OpenPattern()
        {
            Open(Pattern());
            // "import EBSD" on the console shows the Python session has loaded the module, and the
            // enabled run menu shows the pattern is ready.
            Until(() => Enabled("toolStripMenuItem_バンド抽出を実行") && Console.Contains("import EBSD"));
        }

        // EBSD.py が表を書き直すたびに出す「バンド N 本」の回数
        private int Mark() => Console.Split('\n').Count(l => l.StartsWith("バンド "));

        // 表（相関値, θ, ρ center, ρ begin, ρ end）：書き直した out.rho_theta.txt が表に読み込まれるまで待つ
        private List<double[]> Table(int mark)
        {
            // Each poll rereads the file, skipping "#" lines, and reorders each row into the
            // grid's column order. For example, the file line "a b c d e" becomes [e, a, b, c, d].
            List<double[]> rows = null;
            Until(() =>
            {
                // A partly written file fails to parse; Until treats that as "not yet".
                var written = File.ReadAllLines(Path.Combine(OutputDirectory, "out.rho_theta.txt")).Where(l => !l.StartsWith("#"))
                    .Select(l => l.Split(' ').Select(double.Parse).ToArray()).Select(v => new[] { v[4], v[0], v[1], v[2], v[3] });
                rows = Ui(() => Get<DataGridView>("dataGridView1").Rows.Cast<DataGridViewRow>()
                    .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToDouble(c.Value)).ToArray()).ToList());
                // Done only after a new table write (mark count above the given mark), with no run
                // in progress and grid values equal to the file's. Passing mark + 1 waits for two
                // writes.
                return Mark() > mark && !Get<bool>("IsRunning") && written.SelectMany(v => v).SequenceEqual(rows.SelectMany(v => v));
            });
            return rows;
        }
        private List<double[]> Run()
        {
            // The mark is taken before the click, so only the write caused by this run counts.
            int mark = Mark();
            Click("toolStripMenuItem_バンド抽出を実行");
            return Table(mark);
        }
        /// <summary>
        /// Column 1 is θ, matched strictly within 1 degree, and column 2 is ρ centre, matched
        /// within 1.5 inclusive; returns null when nothing matches.
        /// </summary>
        private static double[] Find(List<double[]> rows, double theta, double rho) =>
            rows.FirstOrDefault(r => Math.Abs(r[1] - theta) < 1 && Math.Abs(r[2] - rho) <= 1.5);

        private void SelectRows(params int[] rows) => Ui(() =>
        {
            DataGridView grid = ShowTable();
            grid.ClearSelection();
            foreach (int row in rows) grid.Rows[row].Selected = true;
            // 行ヘッダのクリックと違い、Mono はこれで SelectionChanged を出さない
            typeof(DataGridView).GetMethod("OnSelectionChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { EventArgs.Empty });
        });

        // 表のセルを書き換えて確定する（確定できたか）
        private bool EditCell(int col, int row, string text) => Ui(() =>
        {
            // Returns EndEdit's result, which is false when the typed value cannot be committed,
            // as with "abc" below.
            DataGridView grid = ShowTable();
            grid.ClearSelection(); // セルをクリックしたときと同じく、そのセルだけを選ぶ
            grid.CurrentCell = grid[col, row];
            grid.CurrentCell.Selected = true;
            // BeginEdit(true) selects the whole cell text, so setting the editing control's text
            // replaces the old value.
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            return grid.EndEdit();
        });
        #endregion

        /// <summary>
        /// Initial state: both pages scripted, nothing to run yet, first tab shown.
        /// </summary>
        [Fact]
        public void Start_ShowsBothPages_RunDisabled()
        {
            Assert.Equal("\"function\"", Script("webView2_Editor", "typeof setText"));
            Assert.Equal("\"function\"", Script("webView2_Graph", "typeof graph_updateAll"));
            Assert.False(Enabled("toolStripMenuItem_バンド抽出を実行"));
            Assert.Equal(0, Ui(() => Get<TabControl>("tabControl1").SelectedIndex));
        }

        [Fact]
        public void Open_CreatesOutputDirectory_ShowsParams_ImportsEBSD()
        {
            OpenPattern();
            // Compares with the scripts copied next to the test binaries.
            foreach (string name in new[] { "EBSD.py", "mask.py", "params.py" })
                Assert.Equal(File.ReadAllText(Path.Combine("python", name)), File.ReadAllText(Path.Combine(OutputDirectory, name)));
            // file.py refers to the image relative to the output folder.
            Assert.Contains("\"../p.tif\"", File.ReadAllText(Path.Combine(OutputDirectory, "file.py")));
            // The editor's text is compared inside the page against an exact literal of params.py.
            Assert.Equal("true", Script("webView2_Editor", "editor.getValue() === " + Js(File.ReadAllText(Path.Combine(OutputDirectory, "params.py")))));
            Assert.False(Ui(() => Get<Process>("python")).HasExited);
            Assert.Equal("1", Script("webView2_Graph", "document.querySelectorAll('image').length"));
            Assert.DoesNotContain("Error", Console);
        }

        [Fact]
        public void Open_FileThatIsNoImage_Fails()
        {
            string path = Path.Combine(_Dir, "bad.tif");
            File.WriteAllText(path, "no image");
            Open(path);
            // The loading message box must be answered before the state below can settle.
            Assert.StartsWith("読み込みに失敗しました", Answer(DialogResult.OK));
            Until(() => Script("webView2_Editor", "editor.getValue()") == "\"\"");
            Assert.False(Enabled("toolStripMenuItem_バンド抽出を実行"));
            // A failed load creates no output folder.
            Assert.False(Directory.Exists(Path.Combine(_Dir, "bad.tif.out")));
        }

        [Fact]
        public void EditedParams_AreSavedOnRun()
        {
            // 前に開いたときの params.py（引用符とバックスラッシュを含む）を、エディタで直して実行すると、そのまま保存される
            string text = File.ReadAllText(Path.Combine("python", "params.py")) + "name = \"Fe\\tbcc\"\n";
            // A params.py already in the output folder is what opening loads, instead of the
            // default.
            Directory.CreateDirectory(OutputDirectory);
            File.WriteAllText(Path.Combine(OutputDirectory, "params.py"), text);
            OpenPattern();
            Script("webView2_Editor", "editor.setValue(editor.getValue().replace('num_bands = 12', 'num_bands = 3'))");
            // With num_bands = 3, the run must yield exactly three rows.
            Assert.Equal(3, Run().Count);
            Assert.Equal(text.Replace("num_bands = 12", "num_bands = 3"), File.ReadAllText(Path.Combine(OutputDirectory, "params.py")));
        }

        [Fact]
        public void Run_FillsTableWithDrawnBands_AndGraphs()
        {
            OpenPattern();
            List<double[]> rows = Run();
            foreach (double[] band in Bands)
            {
                double[] row = Find(rows, band[0], band[1]);
                Assert.True(row != null, $"{band[0]} {band[1]}");
                // ρ begin < ρ centre < ρ end, with a correlation of at least 0.8.
                Assert.True(row[3] < row[2] && row[2] < row[4] && row[0] >= 0.8);
            }
            Assert.Equal("4", Script("webView2_Graph", "document.querySelectorAll('image').length"));
            // Four graph lines are expected per table row.
            Assert.Equal((rows.Count * 4).ToString(), Script("webView2_Graph", "document.querySelectorAll('line').length"));
            Assert.Contains("EBSD.run()", Console);
            Assert.True(Ui(() => Get<Button>("button_交点からバンド生成").Enabled));
        }

        [Fact]
        public void Delete_RemovesSelectedRows_AfterConfirm()
        {
            OpenPattern();
            List<double[]> before = Run();
            SelectRows(0, 2);
            int mark = Mark();
            Press("button_削除");
            Assert.Equal("2本のバンドを削除します", Answer(DialogResult.OK));
            List<double[]> after = Table(mark);
            // With five rows before, deleting rows 0 and 2 leaves the θ values of rows 1, 3 and 4,
            // in that order.
            Assert.Equal(new[] { before[1], before[3] }.Concat(before.Skip(4)).Select(r => r[1]), after.Select(r => r[1]));
        }

        [Fact]
        public void EditCenter_MovesOnlyTheCenter()
        {
            OpenPattern();
            List<double[]> before = Run();
            int mark = Mark();
            // Column 2 is ρ centre; the other columns of the row must keep their values.
            Assert.True(EditCell(2, 1, (before[1][2] + 2).ToString()));
            List<double[]> after = Table(mark);
            Assert.Equal(before[1][2] + 2, after[1][2]);
            Assert.Equal(new[] { before[1][1], before[1][3], before[1][4] }, new[] { after[1][1], after[1][3], after[1][4] });
        }

        [Fact]
        public void EditEdge_RebuildsTheBandAtTheEnd_AndRefusesNoNumber()
        {
            OpenPattern();
            List<double[]> before = Run();
            // A non-number is refused, and CancelEdit leaves edit mode before the real edit.
            Assert.False(EditCell(3, 0, "abc"));
            Ui(() => Get<DataGridView>("dataGridView1").CancelEdit());
            // Wraps graph_updateAll with a call counter, so the number of redraws can be checked.
            Script("webView2_Graph", "{ const update = graph_updateAll; window.updates = 0; graph_updateAll = (data, lines) => { updates++; update(data, lines); }; }");
            int mark = Mark();
            Assert.True(EditCell(3, 0, (before[0][3] - 1).ToString()));
            List<double[]> after = Table(mark + 1); // removeBands と addBand_theta_edges の2回
            Assert.Equal("1", Script("webView2_Graph", "updates")); // グラフは removeBands の後ではなく、最後に1回だけ描き直す
            Assert.Equal(before.Count, after.Count);
            // The edited band leaves its place, so the remaining rows move up by one.
            Assert.Equal(before.Skip(1).Select(r => r[1]), after.Take(before.Count - 1).Select(r => r[1]));
            // The rebuilt band is appended last, with the new ρ begin and the old θ and ρ end; its
            // centre is only required to stay within 1.
            Assert.Equal(new[] { before[0][1], before[0][3] - 1, before[0][4] }, new[] { after.Last()[1], after.Last()[3], after.Last()[4] });
            Assert.InRange(after.Last()[2], before[0][2] - 1, before[0][2] + 1);
        }

        [Fact]
        public void RightClickOnSecondDerivative_AddsBandThroughFormAddBand()
        {
            OpenPattern();
            List<double[]> before = Run();
            Ui(() => Get<TabControl>("tabControl1").SelectedIndex = 0);
            int mark = Mark();
            // ページ上で θ = 100, ρ = 10 の位置を右クリック
            Script("webView2_Graph", @"{ const svg = document.getElementById(id_graph2ndDeriv), [w, h] = images[id_graph2ndDeriv].size;
                const p = new DOMPoint(100 * w / 180 + 0.5, 10 + Math.floor(h / 2) + 0.5).matrixTransform(svg.getScreenCTM());
                svg.dispatchEvent(new MouseEvent('contextmenu', { clientX: p.x, clientY: p.y, bubbles: true, cancelable: true })); }");
            Form form = Dialog("Form_AddBand");
            // Substring(4) drops the four characters "θ = " before the number.
            Assert.InRange(double.Parse(Ui(() => form.Controls["label_θ"].Text).Substring(4)), 99.5, 100.5);
            Ui(() => ((Button)form.Controls["button_OK"]).PerformClick());
            List<double[]> after = Table(mark);
            Assert.Equal(before.Count + 1, after.Count);
            Assert.NotNull(Find(after.Skip(before.Count).ToList(), 100, 10));
            // After the band is added, the edit tab is shown.
            Assert.Equal(1, Ui(() => Get<TabControl>("tabControl1").SelectedIndex));
        }

        [Fact]
        public void BandsFromIntersections_AddsTheBandThroughTwoZoneAxes()
        {
            OpenPattern();
            List<double[]> rows = Run();
            // Removes the band that passes through the two intersections, so it can only come back
            // through the intersection button.
            SelectRows(rows.IndexOf(Find(rows, Bands[4][0], Bands[4][1])));
            int mark = Mark();
            Press("button_削除");
            Answer(DialogResult.OK);
            List<double[]> before = Table(mark);
            Assert.Null(Find(before, Bands[4][0], Bands[4][1]));

            mark = Mark();
            Press("button_交点からバンド生成");
            List<double[]> after = Table(mark);
            Assert.NotNull(Find(after.Skip(before.Count).ToList(), Bands[4][0], Bands[4][1]));
        }

        [Fact]
        public void Help_ShowsUsage_AndManualOpensTheShippedPage()
        {
            Press("button_help");
            Assert.Contains("交点からバンド生成", Answer(DialogResult.OK));

            // xdg-open の代わりに、渡されたものを書き留めるコマンド
            string bin = Path.Combine(_Dir, "bin"), record = Path.Combine(_Dir, "opened.txt");
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "xdg-open"), $"#!/bin/sh\necho \"$1\" > \"{record}\"\n");
            Process.Start("chmod", $"+x \"{bin}/xdg-open\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                Click("toolStripMenuItem_マニュアル");
                Until(() => File.Exists(record) && File.ReadAllText(record).Trim() == ManualPath);
            }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
            Assert.Contains("交点からバンド生成", File.ReadAllText(ManualPath));
        }

        [Fact]
        public void Close_SavesParams()
        {
            OpenPattern();
            // setText replaces the whole editor content.
            Script("webView2_Editor", "setText('size = 128\\n')");
            Close();
            Until(() => _Closed.IsSet);
            Assert.Equal("size = 128", File.ReadAllText(Path.Combine(OutputDirectory, "params.py")).Trim());
        }

        [Fact]
        public void CloseWhileRunning_AsksFirst_AndKillsPythonOnYes()
        {
            OpenPattern();
            // The larger size and finer θ step keep Python busy long enough for closing to happen
            // mid-run.
            Script("webView2_Editor", "setText(editor.getValue() + '\\nsize = 1024\\ntheta_step = 0.05\\n')"); // 長い計算
            Click("toolStripMenuItem_バンド抽出を実行");
            Until(() => Ui(() => Get<bool>("IsRunning")));
            var python = Ui(() => Get<Process>("python"));
            // Output handlers are detached, but Python is left running, so only the window's close
            // path can end it.
            EndPython(kill: false);

            Post(() => _Form.Close());
            Assert.Equal("計算中ですが終了しますか？", Answer(DialogResult.Yes));
            Until(() => _Closed.IsSet);
            // Answering Yes must end the Python process before Main returns.
            Assert.True(python.HasExited);
        }
    }
}

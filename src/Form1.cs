/*
 * Drives an EBSD band-extraction workflow. Opening a .tif copies Python templates into a sibling
 * "<image>.out" folder, loads its params.py into a browser-hosted editor, and starts an
 * interactive Python process that imports EBSD from that folder. Menu, button, grid and graph
 * actions become Python commands that RunPyCommand writes to standard input. Each command is
 * followed by a <<DONE>> marker; when the marker comes back on standard output it releases the
 * awaiting caller through a cancellation token and, if NeedUpdateGraph is set, refreshes the GUI.
 * UpdateGraph reads the image and text files Python writes into the output folder and pushes them
 * to the graph page and the band table. Save must run before Python reads params.py or a new file
 * is opened, because the editor text is only written back to that file there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace EBSD
{
    public partial class Form_MainWindow : Form
    {
        // プロパティ
        #region property
        private string _Path_TargetImage = null;

        // 派生プロパティ
        private string OutputDirectory
        {
            // Outputs live in a folder beside the image, named after it: C:\data\a.tif gives
            // C:\data\a.tif.out. Every path property below returns null while no image is open.
            get { return _Path_TargetImage == null ? null : _Path_TargetImage + ".out"; }
        }
        private string Path_Py_EBSD
        {
            get { return _Path_TargetImage == null ? null : Path.Combine(OutputDirectory, "EBSD.py"); }
        }
        private string Path_Py_mask
        {
            get { return _Path_TargetImage == null ? null : Path.Combine(OutputDirectory, "mask.py"); }
        }
        private string Path_Py_Params
        {
            get { return _Path_TargetImage == null ? null : Path.Combine(OutputDirectory, "params.py"); }
        }
        private string Path_Py_File
        {
            get { return _Path_TargetImage == null ? null : Path.Combine(OutputDirectory, "file.py"); }
        }
        /// <summary>
        /// Python writes these result files; UpdateGraph loads them, and a full run deletes them
        /// first.
        /// </summary>
        private string Path_Rescaled
        {
            get { return _Path_TargetImage == null ? null : Path.Combine(OutputDirectory, "out.rescaled.png"); }
        }
        private string Path_Radon
        {
            get { return _Path_TargetImage == null ? null : Path.Combine(OutputDirectory, "out.radon.png"); }
        }
        private string Path_1stDeriv
        {
            get { return _Path_TargetImage == null ? null : Path.Combine(OutputDirectory, "out.1st_derivative.png"); }
        }
        private string Path_2ndDeriv
        {
            get { return _Path_TargetImage == null ? null : Path.Combine(OutputDirectory, "out.2nd_derivative.png"); }
        }
        private string Path_2ndDeriv_tif
        {
            get { return _Path_TargetImage == null ? null : Path.Combine(OutputDirectory, "out.2nd_derivative.tif"); }
        }
        private string Path_Shapes
        {
            get { return _Path_TargetImage == null ? null : Path.Combine(OutputDirectory, "out.shapes.json"); }
        }
        private string Path_rho_theta
        {
            get { return _Path_TargetImage == null ? null : Path.Combine(OutputDirectory, "out.rho_theta.txt"); }
        }
        private string Path_out
        {
            get { return _Path_TargetImage == null ? null : Path.Combine(OutputDirectory, "out.txt"); }
        }
        private string Path_pickle
        {
            get { return _Path_TargetImage == null ? null : Path.Combine(OutputDirectory, "out.pickle"); }
        }
        #endregion

        // 派生メソッド
        #region method2
        // テキストエディタ用JSメソッドの呼び出し
        private string ToJavascriptString(string str)
        {
            // Backslashes are doubled first, so the backslashes added for newlines and quotes are
            // not doubled again; carriage returns are dropped. For example, a"b\c followed by a
            // newline becomes "a\"b\\c\n".
            return "\"" + str.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "").Replace("\"", "\\\"") + "\"";
        }
        private async Task Editor_SetText(string text)
        {
            // setText has to exist in the editor page, and the call works only after the editor's
            // CoreWebView2 is ready.
            await webView2_Editor.ExecuteScriptAsync("setText(" + ToJavascriptString(text) + ");");
        }
        private async Task<string> Editor_GetText()
        {
            // ExecuteScriptAsync returns the result JSON-encoded, so the string arrives quoted and
            // escaped and is decoded here; a JSON null decodes to null and becomes an empty
            // string.
            string text = await webView2_Editor.ExecuteScriptAsync("editor.getValue();");
            text = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<string>(text)?.Replace("\r", "") ?? "";
            // Editor content that is literally the word null is also returned as empty.
            return text == "null" ? "" : text;
        }
        #endregion


        // 状態フラグ
        private bool IsRunning = false;
        /// <summary>
        /// When true, the next UpdateGraph selects rows whose (correlation, θ) pair was not in the
        /// table before, which highlights bands a command just added. Open and a full run clear it,
        /// and UpdateGraph sets it again afterwards.
        /// </summary>
        private bool SelectNewRows = false;

        /// <summary>
        /// Each RunPyCommand sets this, and it is read when that command's &lt;&lt;DONE&gt;&gt;
        /// marker arrives, to decide whether the command ends with UpdateGUI.
        /// </summary>
        private bool NeedUpdateGraph = true;

        /// <summary>
        /// RunPyCommand awaits a delay on this token; the output handler cancels it on
        /// &lt;&lt;DONE&gt;&gt;, and that is what lets the awaiting command return.
        /// </summary>
        private CancellationTokenSource _CancellationTokenSource = new CancellationTokenSource();

        // コンストラクタ
        public Form_MainWindow()
        {
            InitializeComponent();

            this.Icon = Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetEntryAssembly().Location);

            // カレントディレクトリの指定（html用）
            Environment.CurrentDirectory = Path.GetDirectoryName(Application.ExecutablePath);

            // These paths, and the python template folder that Open uses, depend on the current
            // directory being the executable's folder, as set just above.
            webView2_Editor.Source = new Uri(Path.Combine(Environment.CurrentDirectory, "html\\editor\\editor.html"));
            webView2_Graph.Source = new Uri(Path.Combine(Environment.CurrentDirectory, "html\\graph\\graph.html"));

            toolStripMenuItem_バンド抽出を実行.Enabled = false;

            // Mono の DataGridView は CurrentCellDirtyStateChanged を出さないので、編集の確定で同じ処理をする
            if (Type.GetType("Mono.Runtime") != null) dataGridView1.CellEndEdit += DataGridView1_CurrentCellDirtyStateChanged;

            // ページ読み込み完了イベント
            this.Load += async (object _, EventArgs __) =>
            {
                // CoreWebView2 is null until these calls complete, so the settings below must come
                // after them.
                await webView2_Editor.EnsureCoreWebView2Async();
                await webView2_Graph.EnsureCoreWebView2Async();

                // With browser shortcuts off, WebMessageReceived maps the "ctrl o" and "ctrl r"
                // messages to the same menu items instead.
                webView2_Editor.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                webView2_Graph.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                webView2_Editor.CoreWebView2.Settings.AreDevToolsEnabled = false;
                webView2_Graph.CoreWebView2.Settings.AreDevToolsEnabled = false;
                webView2_Editor.CoreWebView2.Settings.IsZoomControlEnabled = false;
                webView2_Graph.CoreWebView2.Settings.IsZoomControlEnabled = false;

                // html側からのメッセージ受信用
                webView2_Editor.WebMessageReceived += WebMessageReceived;
                webView2_Graph.WebMessageReceived += WebMessageReceived;

                webView2_Graph.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                
            };

            // 終了前処理
            bool to_be_closed = false;
            // The handler is async, so e.Cancel has to be decided before the first await. The form
            // therefore cancels the close, saves, then calls Close again; the second pass returns
            // early through to_be_closed.
            this.FormClosing += async (object _, FormClosingEventArgs e) =>
            {
                if (IsRunning)
                {
                    // Answering yes kills Python and lets the close go ahead without saving the
                    // parameters; answering no cancels the close.
                    if (MessageBox.Show("計算中ですが終了しますか？", "注意", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        python.Kill();
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                    return;
                }

                // クリーンアップ
                if (to_be_closed) return;
                e.Cancel = true;
                await Save();
                to_be_closed = true;
                python?.Dispose();
                Close();
            };
        }
        // html側にてキーダウンとか、グラフ右クリックの処理
        private async void WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            // Messages are plain strings: "ctrl o", "ctrl r", or "add" followed by θ and ρ
            // separated by spaces.
            string arg = e.TryGetWebMessageAsString();
            if (arg == "ctrl o")
            {
                toolStripMenuItem_回折ファイルを開く.PerformClick();
            }
            if (arg == "ctrl r")
            {
                toolStripMenuItem_バンド抽出を実行.PerformClick();
            }
            if (arg.StartsWith("add"))
            {
                // For example, "add 12.5 30.1" gives θ 12.5 and ρ 30.1. Parsing uses the current
                // culture and throws on a malformed number.
                double[] theta_rho = arg.Split(' ').Skip(1).Select(s => double.Parse(s)).ToArray();
                await Task.Yield(); // なんかモーダルダイアログを出すと描画がおかしくなるので、1つタスク遅らせる
                var form = new Form_AddBand(theta_rho[0], theta_rho[1]);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Switches to the edit tab so the table with the new band is visible; the
                    // default needUpdateGraph refreshes the graph and selects the new row.
                    tabControl1.SelectedIndex = 1;
                    await RunPyCommand($"EBSD.addBand_theta_rho({theta_rho[0]}, {theta_rho[1]})", addNewLine: true);
                }
            }
        }

        // 計算中状態にする処理
        private async void SetRunning()
        {
            // The menu and the whole split area stay disabled until UpdateGUI, which runs only
            // when a command sent with needUpdateGraph reaches <<DONE>>.
            this.Text = "計算中...";

            richTextBox1.AppendText("\r\n--- start ---\r\n");

            menuStrip1.Enabled = false;
            splitContainer1.Enabled = false;
            // While IsRunning is set, FormClosing asks before killing Python.
            IsRunning = true;

            await webView2_Editor.ExecuteScriptAsync("editor.container.style.background = 'lightgray';");
        }
        // GUIを更新する処理
        private async void UpdateGUI()
        {
            this.Text = _Path_TargetImage ?? "電子線後方回折バンド抽出プログラム";
            IsRunning = false;

            await webView2_Editor.ExecuteScriptAsync("editor.container.style.background = 'white';");

            menuStrip1.Enabled = true;
            splitContainer1.Enabled = true;

            await UpdateGraph();
        }

        /// <summary>
        /// Any previous interpreter is disposed and the log is cleared, so each opened file gets a
        /// fresh Python session.
        /// </summary>
        private void StartPython()
        {
            if (python != null)
            {
                // 前に1回作ってたならだめにしておく
                python.Dispose();
                python = null;
            }

            richTextBox1.Clear();

            python = new Process();

            python.StartInfo.FileName = Properties.Settings.Default.python_path;

            python.StartInfo.UseShellExecute = false;
            python.StartInfo.RedirectStandardOutput = true;
            python.StartInfo.RedirectStandardError = true;
            python.StartInfo.RedirectStandardInput = true;
            python.StartInfo.CreateNoWindow = true;
            // -i keeps the interpreter reading and running stdin line by line even though stdin is
            // a pipe, which RunPyCommand relies on. Its >>> prompts go to standard error and are
            // stripped below.
            python.StartInfo.Arguments = "-i";

            python.EnableRaisingEvents = true;
            python.OutputDataReceived += (object snd, DataReceivedEventArgs ev) =>
            {
                // Data events arrive off the UI thread, so all handling is marshalled to it with
                // BeginInvoke.
                this.BeginInvoke(new Action(() =>
                {
                    // The marker line itself is not shown; a null Data (end of stream) is treated
                    // as ordinary output.
                    if (ev.Data?.Contains("<<DONE>>") != true)
                    {
                        richTextBox1.SelectionColor = Color.Black;
                        richTextBox1.AppendText(ev.Data + "\r\n");
                    }
                    else
                    {
                        if (NeedUpdateGraph)
                        {
                            UpdateGUI();
                        }
                        _CancellationTokenSource.Cancel(); // 待っていた側はこの中で次のコマンドを出して NeedUpdateGraph を書き換えるので、見た後で
                    }
                    richTextBox1.SelectionStart = richTextBox1.Text.Length;
                    richTextBox1.ScrollToCaret();
                }));
            };
            python.ErrorDataReceived += (object snd, DataReceivedEventArgs ev) =>
            {
                this.BeginInvoke(new Action(() =>
                {
                    // A null Data marks the end of the error stream.
                    if (ev.Data == null) return;
                    string str = ev.Data.Replace(">>> ", "");
                    richTextBox1.SelectionColor = Color.Red;
                    richTextBox1.AppendText(str + "\r\n");

                    richTextBox1.SelectionStart = richTextBox1.Text.Length;
                    richTextBox1.ScrollToCaret();
                }));
            };

            //標準出力・エラー出力を取得開始
            python.Start();
            python.BeginOutputReadLine();
            python.BeginErrorReadLine();
        }

        // ファイルを開く
        private async Task Open(string targetPath)
        {
            // 現在開いているファイルは閉じる
            await Save();

            // Set before UpdateGraph so the path properties point at the new file's output folder.
            _Path_TargetImage = targetPath;

            // タイトルを更新
            this.Text = targetPath;

            // Cleared so the table reloaded for this file marks no rows as new.
            SelectNewRows = false;

            // 存在しないならグラフ消去
            bool exists = await UpdateGraph();

            // 出力ディレクトリを作る
            if (exists)
            {
                // paramsだけズレてたら作る
                if (!File.Exists(Path_Py_Params))
                {
                    // params.py is copied from the template only when it is missing, which keeps a
                    // user's edited parameters across reopenings; creating the folder here covers
                    // the first opening.
                    Directory.CreateDirectory(Path.GetDirectoryName(Path_Py_Params));
                    File.Copy(Path.Combine("python", Path.GetFileName(Path_Py_Params)), Path_Py_Params);
                }
                
                // python側の動作指示ファイルを作る
                File.WriteAllText(Path_Py_File,
                    File.ReadAllText(Path.Combine("python", Path.GetFileName(Path_Py_File)))
                    .Replace("{{filepath}}", "../" + Path.GetFileName(_Path_TargetImage)));

                // EBSD.py, mask.py and file.py above are rewritten from the templates on every
                // open. file.py gets the image as ../name because Python runs inside the .out
                // folder next to the image.
                File.WriteAllText(Path_Py_EBSD, File.ReadAllText(Path.Combine("python", Path.GetFileName(Path_Py_EBSD))));
                File.WriteAllText(Path_Py_mask, File.ReadAllText(Path.Combine("python", Path.GetFileName(Path_Py_mask))));

                // いったんエディタの中身を消去して、新しいファイルのパラメータを表示させる
                await Editor_SetText(File.ReadAllText(Path_Py_Params));

                // pythonコンソールを開く
                StartPython();

                // pythonコンソールが開いたのを待機しつつ実行する処理
                await Task.Run(() => Thread.Sleep(300));

                // With needUpdateGraph false, these set-up commands reach <<DONE>> without calling
                // UpdateGUI. os.chdir gets the output folder with forward slashes and escaped
                // quotes so it forms a valid Python string literal, and sys.path then lets import
                // EBSD find the copied EBSD.py.
                await RunPyCommand("import os, sys", false);
                await RunPyCommand("os.chdir('" + Path.GetDirectoryName(Path_Py_EBSD).Replace("\\", "/").Replace("'", "\\'") + "')", false);
                await RunPyCommand("sys.path.append(os.getcwd())", false);
                await RunPyCommand("import EBSD", false);
            }
            else
            {
                // 処理終了
                _Path_TargetImage = null;
                await Editor_SetText("");
                MessageBox.Show("読み込みに失敗しました: " + targetPath);
            }

            // Extraction can run only once a file has opened successfully.
            toolStripMenuItem_バンド抽出を実行.Enabled = exists;
        }

        // 編集している（編集をためている？）ぱらむぱらむぱらむの保存（エディタから戻してきて書きこむ）
        private async Task Save()
        {
            // With no file open there is nothing to save; otherwise the editor text overwrites
            // params.py.
            if (Path_Py_Params == null) return;
            var str = await Editor_GetText();

            File.WriteAllText(Path_Py_Params, str);
        }

        // graphWebviewの表示をPythonの計算結果に基づいて更新する
        private async Task<bool> UpdateGraph()
        {
            // パスが無効なら初期化して終了
            string targetImg = GetImageData(Path_Rescaled) ?? GetImageData(_Path_TargetImage);
            // Neither the rescaled output nor the original image could be loaded. The graph and
            // table are cleared and false is returned, which Open treats as an unreadable file.
            if (targetImg == null)
            {
                await webView2_Graph.ExecuteScriptAsync("graph_init();");
                dataGridView1.Rows.Clear();
                button_交点からバンド生成.Enabled = false;
                return false;
            }

            // グラフの更新（新規作成）
            StringBuilder str = new StringBuilder();
            // The script is wrapped in a block so its const declarations are scoped to this call
            // and the same script can run again.
            str.Append("{");
            str.Append("const data = {};");
            str.Append("data[id_graphInput] = " + targetImg + ";");
            // noData is passed as a name for the graph page to resolve when an output is missing.
            str.Append("data[id_graphRadon] = " + (GetImageData(Path_Radon) ?? "noData") + ";");
            str.Append("data[id_graph1stDeriv] = " + (GetImageData(Path_1stDeriv) ?? "noData") + ";");
            str.Append("data[id_graph2ndDeriv] = " + (GetImageData(Path_2ndDeriv) ?? "noData") + ";");
            // The JSON is embedded in a single-quoted JS literal, which is why GetShapeData strips
            // line breaks.
            str.Append("const lines = JSON.parse('" + GetShapeData() + "');");
            str.Append("graph_updateAll(data, lines);");
            str.Append("}");
            await webView2_Graph.ExecuteScriptAsync(str.ToString());

            // 選択状態の復元しようと動作したとき用
            int row = -1;
            int col = -1;
            if (!SelectNewRows && dataGridView1.CurrentCell != null)
            {
                row = dataGridView1.CurrentCell.RowIndex;
                // col stays -1 when a whole row is selected or several cells are, meaning a row
                // selection is restored; a single selected cell keeps its column.
                col =
                    dataGridView1.CurrentRow?.Selected == true ||
                    dataGridView1.SelectedCells.Count != 1
                    ? -1 :
                    dataGridView1.SelectedCells[0].ColumnIndex;
            }


            // A snapshot of (correlation, θ) pairs taken before reloading. Tuple equality compares
            // the boxed doubles by value, so unchanged bands match after the reload.
            List<Tuple<object, object>> thetas = dataGridView1.Rows.Cast<DataGridViewRow>().Select(r => Tuple.Create(r.Cells[0].Value, r.Cells[1].Value)).ToList();

            // グラフを読み込んで新たに表示
            dataGridView1.Rows.Clear();
            if (File.Exists(Path_rho_theta))
            {
                foreach (string line in File.ReadAllLines(Path_rho_theta))
                {
                    // Empty lines and # lines are skipped. File columns are θ, ρ center, ρ begin,
                    // ρ end, correlation, so "12.5 30.1 28.0 32.2 0.8731" becomes the row 0.8731,
                    // 12.5, 30.1, 28.0, 32.2.
                    if (!line.Any() || line[0] == '#') continue;
                    string[] vals = line.Split(' ');
                    dataGridView1.Rows.Add(double.Parse(vals[4]), double.Parse(vals[0]), double.Parse(vals[1]), double.Parse(vals[2]), double.Parse(vals[3]));
                    // Row headers are 1-based numbers, while commands sent to Python use the
                    // 0-based row index.
                    dataGridView1.Rows[dataGridView1.Rows.Count - 1].HeaderCell.Value = dataGridView1.Rows.Count.ToString();
                    dataGridView1.ClearSelection();
                }
            }

            // 行選択状況の復元
            if (SelectNewRows)
            {
                foreach (DataGridViewRow r in dataGridView1.Rows)
                {
                    if (!thetas.Contains(Tuple.Create(r.Cells[0].Value, r.Cells[1].Value)))
                    {
                        r.Selected = true;
                    }
                }
            }
            else if (row != -1 && row <= dataGridView1.RowCount && dataGridView1.RowCount != 0)
            {
                // For example, current row 5 with 5 rows now is clamped to row 4; row 6 or higher
                // with 5 rows is not restored.
                row = Math.Min(row, dataGridView1.RowCount - 1);
                if (col == -1)
                {
                    // 表で特定の行が選択されていた
                    dataGridView1.ClearSelection();
                    dataGridView1.CurrentCell = dataGridView1[0, row];
                    dataGridView1.Rows[row].Selected = true;
                }
                else
                {
                    // 表で特定のセルが選択されていた
                    dataGridView1.CurrentCell = dataGridView1[col, row];
                }
            }

            // By default the next refresh highlights new rows; callers that reload everything
            // clear this first.
            SelectNewRows = true;

            // 4本バンド生成ボタンの有効化
            button_交点からバンド生成.Enabled = dataGridView1.RowCount >= 4;

            // 処理終了
            return true;
        }

        // 画像のシリアライズして返す（JSグラフに渡すやつ）
        private static string GetImageData(string path)
        {
            // Any image that Image can load, including the .tif input, is re-encoded as PNG and
            // returned as a JS object literal with its size and a base64 data URI; any exception,
            // such as a missing file, gives null.
            try
            {
                // Disposing the image releases the file lock that Image.FromFile holds, so the
                // run's File.Delete calls can remove the file later.
                using (Image img = Image.FromFile(path))
                using (var ms = new MemoryStream())
                {
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    return $"{{size:[{img.Width},{img.Height}], source:'data:image/png;base64,{Convert.ToBase64String(ms.ToArray())}'}}";
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        // shape情報のjsonを読んでJSグラフに渡す文字列に加工
        private string GetShapeData()
        {
            try
            {
                return File.ReadAllText(Path_Shapes).Replace("\r", "").Replace("\n", "");
            }
            catch (Exception)
            {
                // Fallback when out.shapes.json is missing or unreadable: no lines of any of the
                // three kinds.
                return "{ \"band-edge\":[], \"band-center\":[], \"band-edge-2nd\":[] }";
            }
        }

        // toolStrip
        private async void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender == toolStripMenuItem_回折ファイルを開く)
            {
                // Same deferral as before the add-band dialog.
                await Task.Yield();
                using (OpenFileDialog diag = new OpenFileDialog { Filter = "回折データファイル|*.tif" })
                {
                    if (diag.ShowDialog() != DialogResult.OK) return;
                    await Open(diag.FileName);
                }
            }

            if (sender == toolStripMenuItem_バンド抽出を実行)
            {
                // Saved first so EBSD.run() reads the current editor parameters. Old outputs are
                // deleted so a failed run leaves no earlier images or bands on screen; File.Delete
                // ignores files that do not exist.
                await Save();
                SetRunning();
                File.Delete(Path_Rescaled);
                File.Delete(Path_Radon);
                File.Delete(Path_1stDeriv);
                File.Delete(Path_2ndDeriv);
                File.Delete(Path_2ndDeriv_tif);
                File.Delete(Path_Shapes);
                File.Delete(Path_out);
                File.Delete(Path_rho_theta);
                File.Delete(Path_pickle);
                // A full run replaces every band, so no row should be treated as new.
                SelectNewRows = false;
                await RunPyCommand("EBSD.run()", true);
            }

            if (sender == toolStripMenuItem_マニュアル)
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("xdg-open", Properties.Settings.Default.manual_path); // Mono は文書を xdg-open に渡さない
                else Process.Start(Properties.Settings.Default.manual_path);
            }
        }
        private async Task RunPyCommand(string cmd, bool needUpdateGraph = true, bool addNewLine = false)
        {
            NeedUpdateGraph = needUpdateGraph;
            _CancellationTokenSource.Cancel(); // 前のコマンドを待っているものは、待つのをやめる
            _CancellationTokenSource = new CancellationTokenSource();

            if (addNewLine) richTextBox1.AppendText("\r\n");

            // The command is first echoed through print so the log shows it; double quotes become
            // single quotes so it fits the print literal. The marker printed after it reaches
            // standard output only once the command has finished, and flush=True keeps it from
            // waiting in Python's buffer.
            python.StandardInput.WriteLine($"print(\"{cmd.Replace("\"", "'")}\", flush=True)");
            python.StandardInput.WriteLine(cmd);
            python.StandardInput.WriteLine("print(\"<<DONE>>\", flush=True)");
            python.StandardInput.Flush();

            // Tokenの発行待機
            try
            {
                // int.MaxValue milliseconds is about 24.8 days, so in practice this returns only
                // when the token is cancelled; the cancellation exception is swallowed.
                await Task.Delay(int.MaxValue, _CancellationTokenSource.Token);
            }
            catch (Exception) { }
        }

        // 編集モードでのボタン動作（削除等）
        private async void Button_Click(object sender, EventArgs e)
        {
            if (sender == button_help)
            {
                MessageBox.Show("バンドの修正：表の値を編集\r\nバンドの削除：行ヘッダを選択（Ctrlで複数選択）⇒「削除」ボタン\r\n目視でのバンドの追加：2次微分のグラフ上で右クリック\r\n既存のバンド交点から新しいバンドを生成：「交点からバンド生成」ボタン");
                return;
            }

            // 読み込みできていないのに押せたなら何もしない
            if (_Path_TargetImage == null) return;
            // Band editing needs a finished run, which the 2nd-derivative tif signals.
            if (!File.Exists(Path_2ndDeriv_tif)) return;

            if (sender == button_削除)
            {
                // Only fully selected rows count. Their 0-based indices go to Python in
                // SelectedRows order, so rows 2 and 5 give EBSD.removeBands([2,5]).
                var indices = dataGridView1.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index);
                if (!indices.Any()) return;
                await Task.Yield();
                if (DialogResult.Cancel == MessageBox.Show($"{indices.Count()}本のバンドを削除します", "", MessageBoxButtons.OKCancel)) return;
                await RunPyCommand("EBSD.removeBands([" + string.Join(",", indices) + "])", addNewLine: true);
            }

            if (sender == button_交点からバンド生成)
            {
                if (!(dataGridView1.RowCount > 3))
                {
                    MessageBox.Show("4本以上のバンドが必要です");
                    return;
                }
                await Task.Yield();
                // Marked as running because the default needUpdateGraph ends this command with
                // UpdateGUI, which clears that state.
                SetRunning();
                await RunPyCommand("EBSD.addBandsFrom4Bands()", addNewLine: false);
            }
        }

        // セルの編集時のイベントほかいっぱい（修正処理）
        private async void DataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // The event fires when a cell becomes dirty and again when the edit is committed.
            // Acting only on the non-dirty call sends each edit once, after the value is stored.
            if (!dataGridView1.IsCurrentCellDirty && dataGridView1.SelectedCells.Count != 0)
            {
                var cell = dataGridView1.SelectedCells[0];
                // Column 2 is ρ center; other edits (θ, ρ begin or ρ end, since correlation is
                // read-only) rebuild the band.
                if (cell.ColumnIndex == 2)
                {
                    // 中心位置の編集
                    object center = dataGridView1[2, cell.RowIndex].Value;
                    await RunPyCommand($"EBSD.editBandCenter({center}, {cell.RowIndex})", addNewLine: true);
                }
                else
                {
                    // 範囲幅の編集
                    object theta = dataGridView1[1, cell.RowIndex].Value;
                    object min = dataGridView1[3, cell.RowIndex].Value;
                    object max = dataGridView1[4, cell.RowIndex].Value;
                    // The removal skips the GUI refresh, so the re-add command refreshes only
                    // once, with the new edges.
                    await RunPyCommand($"EBSD.removeBands([{cell.RowIndex}])", false, addNewLine: true);
                    await RunPyCommand($"EBSD.addBand_theta_edges({theta}, {min}, {max})", addNewLine: false);
                }
            }
        }

        // 入力の無効な値を排除
        private void DataGridView1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Cancelling keeps the user in the cell until the text parses as a double, so the
            // handler above only sees numeric values.
            e.Cancel = !double.TryParse(e.FormattedValue.ToString(), out _);
        }

        // バンド削除ボタンの活性状態切り替え用
        private void DataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            // SelectedRows counts only whole-row selections, so selecting single cells leaves
            // deletion disabled.
            button_削除.Enabled = dataGridView1.SelectedRows.Count != 0;
        }
    }
}

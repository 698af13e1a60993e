// WebView2 ランタイム（Edge）の代役（stand-in）です。Linux には WebView2 ランタイムがないため、
// ページを Debian の Chromium（ヘッドレス）に PuppeteerSharp 経由で表示させ、その画面を描き、マウスとキーを送ります。
// Form1.cs と Form1.Designer.cs が使うメンバーだけを持ちます。
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using PuppeteerSharp;
using PuppeteerSharp.Input;

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties { }

    public class WebView2 : Control, ISupportInitialize
    {
        // ブラウザはプロセスに1つ、ページはコントロールに1つ
        private static readonly Lazy<Task<IBrowser>> Browser = new Lazy<Task<IBrowser>>(Launch);
        private static readonly SemaphoreSlim ShotLock = new SemaphoreSlim(1);
        private Task<IPage> _Page;
        private Task _Input = Task.CompletedTask;
        private Image _Shot;
        private Size _Viewport;
        private bool _Shooting;
        private readonly System.Windows.Forms.Timer _Timer = new System.Windows.Forms.Timer { Interval = 500 };

        public WebView2()
        {
            // Mono では OptimizedDoubleBuffer にすると描いたものが画面に出ない
            SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            _Timer.Tick += (_, __) => Shoot();
        }

        public CoreWebView2CreationProperties CreationProperties { get; set; }
        public Color DefaultBackgroundColor { get; set; } = Color.White;
        /// <summary>
        /// Only stored and never applied to the page, unlike WebView2, where setting ZoomFactor
        /// zooms the content.
        /// </summary>
        public double ZoomFactor { get; set; } = 1;
        /// <summary>
        /// Read only when the page is first opened, so later assignments do not navigate, unlike
        /// WebView2, where setting Source navigates.
        /// </summary>
        public Uri Source { get; set; }
        public CoreWebView2 CoreWebView2 { get; private set; }
        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs> WebMessageReceived;

        public void BeginInit() { }
        public void EndInit() { }

        private static async Task<IBrowser> Launch()
        {
            IBrowser browser = await Puppeteer.LaunchAsync(new LaunchOptions
            {
                ExecutablePath = "/usr/bin/chromium",
                Headless = true,
                Args = new[] { "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update", "--disable-sync", "--no-first-run" },
            });
            AppDomain.CurrentDomain.ProcessExit += (_, __) => browser.Process?.Kill();
            return browser;
        }

        /// <summary>
        /// A null Source makes this throw on first use, unlike WebView2, whose initialization does
        /// not need Source to be set.
        /// </summary>
        private Task<IPage> Page => _Page ?? (_Page = Open(Source.AbsoluteUri, ClientSize));
        private IPage Ready => _Page?.Status == TaskStatus.RanToCompletion ? _Page.Result : null;

        private async Task<IPage> Open(string url, Size size)
        {
            IPage page = await Task.Run(async () =>
            {
                IPage p = await (await Browser.Value).NewPageAsync();
                // window.chrome.webview.postMessage を WebMessageReceived へ（UIスレッドで）
                await p.ExposeFunctionAsync<string, bool>("__webview_post", message =>
                {
                    BeginInvoke(new Action(() => WebMessageReceived?.Invoke(this, new CoreWebView2WebMessageReceivedEventArgs(message))));
                    return true;
                });
                await p.EvaluateExpressionOnNewDocumentAsync(
                    "window.chrome = window.chrome || {}; window.chrome.webview = { postMessage: m => window.__webview_post(String(m)) };");
                await p.SetViewportAsync(new ViewPortOptions { Width = Math.Max(1, size.Width), Height = Math.Max(1, size.Height) });
                await p.GoToAsync(url);
                return p;
            });
            _Viewport = size;
            CoreWebView2 = new CoreWebView2();
            _Timer.Start();
            Shoot();
            return page;
        }

        public Task EnsureCoreWebView2Async() => Page;

        // WebView2 と同じく、結果を JSON で返す（値がなければ、または例外なら "null"）
        public async Task<string> ExecuteScriptAsync(string script)
        {
            IPage page = await Page;
            string result;
            try
            {
                result = await Task.Run(() => page.EvaluateFunctionAsync<string>(
                    "s => { const r = (0, eval)(s); return r === undefined ? 'null' : JSON.stringify(r); }", script));
            }
            catch (EvaluationFailedException)
            {
                result = "null";
            }
            Shoot();
            return result ?? "null";
        }

        // ページのスクリーンショットを取ってコントロールに描く
        private async void Shoot()
        {
            IPage page = Ready;
            if (page == null || _Shooting || !Visible || IsDisposed) return;
            _Shooting = true;
            Size size = ClientSize;
            try
            {
                bool resize = size != _Viewport && size.Width > 0 && size.Height > 0;
                _Viewport = size;
                byte[] png = await Task.Run(async () =>
                {
                    // 2つのページを同時に撮ると Chromium が応えなくなるので、1枚ずつ前面にして撮る
                    await ShotLock.WaitAsync();
                    try
                    {
                        if (resize) await page.SetViewportAsync(new ViewPortOptions { Width = size.Width, Height = size.Height });
                        await page.BringToFrontAsync();
                        return await page.ScreenshotDataAsync();
                    }
                    finally { ShotLock.Release(); }
                });
                _Shot?.Dispose();
                _Shot = Image.FromStream(new MemoryStream(png));
                Invalidate();
            }
            catch (Exception) { } // ページを閉じた後などの描画の失敗は次の更新に任せる
            finally { _Shooting = false; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(DefaultBackgroundColor);
            if (_Shot != null) e.Graphics.DrawImage(_Shot, new Rectangle(0, 0, _Shot.Width, _Shot.Height));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Shoot();
        }

        // 入力は順番にページへ送り、送ったら描き直す
        private void Send(Func<IPage, Task> action)
        {
            IPage page = Ready;
            if (page == null) return;
            _Input = _Input.ContinueWith(_ => action(page), TaskScheduler.Default).Unwrap();
            _Input.ContinueWith(_ => BeginInvoke(new Action(Shoot)), TaskScheduler.Default);
        }

        private static MouseButton Button(MouseEventArgs e) =>
            e.Button == MouseButtons.Right ? MouseButton.Right : e.Button == MouseButtons.Middle ? MouseButton.Middle : MouseButton.Left;

        protected override void OnMouseMove(MouseEventArgs e) => Send(p => p.Mouse.MoveAsync(e.X, e.Y));
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            Send(async p => { await p.Mouse.MoveAsync(e.X, e.Y); await p.Mouse.DownAsync(new ClickOptions { Button = Button(e) }); });
        }
        protected override void OnMouseUp(MouseEventArgs e) => Send(p => p.Mouse.UpAsync(new ClickOptions { Button = Button(e) }));
        protected override void OnMouseWheel(MouseEventArgs e) => Send(p => p.Mouse.WheelAsync(0, -e.Delta));

        private static readonly Dictionary<Keys, string> EditingKeys = new Dictionary<Keys, string>
        {
            [Keys.Enter] = "Enter", [Keys.Back] = "Backspace", [Keys.Delete] = "Delete", [Keys.Tab] = "Tab", [Keys.Escape] = "Escape",
            [Keys.Left] = "ArrowLeft", [Keys.Right] = "ArrowRight", [Keys.Up] = "ArrowUp", [Keys.Down] = "ArrowDown",
            [Keys.Home] = "Home", [Keys.End] = "End", [Keys.PageUp] = "PageUp", [Keys.PageDown] = "PageDown",
        };
        protected override bool IsInputKey(Keys keyData) => EditingKeys.ContainsKey(keyData & Keys.KeyCode) || base.IsInputKey(keyData);
        /// <summary>
        /// Only the keys in EditingKeys and printable characters from OnKeyPress reach the page,
        /// without modifiers, unlike WebView2, which receives all keyboard input.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (EditingKeys.TryGetValue(e.KeyCode, out string key)) Send(p => p.Keyboard.PressAsync(key));
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar)) Send(p => p.Keyboard.SendCharacterAsync(e.KeyChar.ToString()));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _Timer.Dispose();
                Ready?.CloseAsync();
            }
            base.Dispose(disposing);
        }
    }
}

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();
    }

    /// <summary>
    /// None of these settings is read here, so changing them has no effect on the page, unlike
    /// WebView2, which applies them to the browser.
    /// </summary>
    public class CoreWebView2Settings
    {
        public bool AreBrowserAcceleratorKeysEnabled { get; set; } = true;
        public bool AreDevToolsEnabled { get; set; } = true;
        public bool IsZoomControlEnabled { get; set; } = true;
        public bool AreDefaultContextMenusEnabled { get; set; } = true;
    }

    public class CoreWebView2WebMessageReceivedEventArgs : EventArgs
    {
        private readonly string _Message;
        internal CoreWebView2WebMessageReceivedEventArgs(string message) { _Message = message; }
        /// <summary>
        /// Gives a string even when page code posted a non-string, because the injected postMessage
        /// passes every value through String, unlike WebView2, where this method throws for a
        /// message that is not a string.
        /// </summary>
        public string TryGetWebMessageAsString() => _Message;
    }
}

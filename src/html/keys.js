// 両ページ共通：Ctrl+O / Ctrl+R はウィンドウ側のメニューへ
document.addEventListener("keydown", e => {
  if (e.ctrlKey && (e.key === "o" || e.key === "r")) {
    e.preventDefault();
    window.chrome.webview.postMessage("ctrl " + e.key);
  }
}, true);

# 電子線後方散乱回折（EBSD）パターンからRadon変換で菊池バンドを抽出する
# θ は度 [0, 180)、ρ は縮小画像の画素： ρ = (x - c)cosθ - (y - c)sinθ, c = size // 2
import importlib, itertools, json, math, os, pickle
import numpy as np
from PIL import Image
from scipy.ndimage import gaussian_filter1d, minimum_filter
from skimage.transform import radon, resize
import params, file, mask

_state = None  # バンドの表、Radon変換、2次微分、縮尺など


# 8bit（最小～最大）で画像を保存
def _save8(path, a):
    a = np.asarray(a, float)
    a = (a - a.min()) / (np.ptp(a) or 1) * 255
    Image.fromarray(a.astype(np.uint8)).save(path)


# Radon画像の列 j の θ と、θ に最も近い列
def _theta(j):
    return j * 180 / _state["radon"].shape[1]


def _column(theta):
    return min(int(round(theta * _state["radon"].shape[1] / 180)), _state["radon"].shape[1] - 1)


# 中心の行 i から step の向きに、2次微分が 0 に達する位置（行、補間あり）
def _edge(col, i, step):
    while 0 <= i + step < len(col) and col[i + step] < 0:
        i += step
    if not 0 <= i + step < len(col):
        return float(i)
    a, b = col[i], col[i + step]
    return i + step * a / (a - b)


# [begin - w/2, end + w/2] でのRadonのプロファイルと理想的なバンド（内側1、外側0）の相関係数
def _correlation(j, begin, end):
    R = _state["radon"]
    c = R.shape[0] // 2
    w = end - begin
    rho = np.arange(max(0, math.ceil(begin - w / 2 + c)), min(R.shape[0] - 1, math.floor(end + w / 2 + c)) + 1) - c
    ideal = ((rho >= begin) & (rho <= end)).astype(float)
    profile = R[rho + c, j]
    if ideal.std() == 0 or profile.std() == 0:
        return 0.0
    return float(np.corrcoef(profile, ideal)[0, 1])


# 列 j、2次微分の極小の行 i のバンド [θ, ρ center, ρ begin, ρ end, 相関値]
def _band(j, i):
    col = _state["d2"][:, j]
    c = len(col) // 2
    begin, end = _edge(col, i, -1) - c, _edge(col, i, 1) - c
    return [_theta(j), float(i - c), begin, end, _correlation(j, begin, end)]


# θ に最も近い列で、ρ に最も近い2次微分の極小からバンドを作る
def _band_theta_rho(theta, rho):
    j = _column(theta)
    col = _state["d2"][:, j]
    c = len(col) // 2
    minima = [i for i in range(1, len(col) - 1) if col[i] < col[i - 1] and col[i] <= col[i + 1] and col[i] < 0]
    if not minima:
        return None
    return _band(j, min(minima, key=lambda i: abs(i - c - rho)))


# 2本のバンドが同じとみなせる距離にあるか（θ は 180° で ρ の符号が反転してつながる）
def _near(a, b):
    dt, rho = abs(a[0] - b[0]), b[1]
    if dt > 90:
        dt, rho = 180 - dt, -rho
    return dt < params.min_distance_theta and abs(a[1] - rho) < params.min_distance_rho


# 状態がなければ out.pickle から読む（再起動後の編集用）
def _load():
    global _state
    if _state is None:
        with open("out.pickle", "rb") as f:
            _state = pickle.load(f)
    return _state


# 縮小画像内にクリップした直線 (θ, ρ) の線分 [x0, y0, x1, y1]
def _segment(theta, rho, size):
    t = math.radians(theta)
    c = size // 2
    p = np.array([c + rho * math.cos(t), c - rho * math.sin(t)])
    d = np.array([math.sin(t), math.cos(t)])
    lo, hi = -math.inf, math.inf
    for k in range(2):
        if abs(d[k]) < 1e-12:
            if not 0 <= p[k] <= size - 1:
                return None
            continue
        t0, t1 = sorted(((0 - p[k]) / d[k], (size - 1 - p[k]) / d[k]))
        lo, hi = max(lo, t0), min(hi, t1)
    if lo > hi:
        return None
    return [round(float(v), 3) for v in (*(p + lo * d), *(p + hi * d))]


# 結果のファイルを書き出す
def _write():
    bands, size, scale = _state["bands"], _state["size"], _state["scale"]
    lines = {"band-center": [], "band-edge": [], "band-edge-2nd": []}
    for theta, center, begin, end, _ in bands:
        lines["band-center"].append(_segment(theta, center, size))
        lines["band-edge"] += [_segment(theta, begin, size), _segment(theta, end, size)]
        lines["band-edge-2nd"].append([theta, begin, theta, end])
    lines = {k: [s for s in v if s is not None] for k, v in lines.items()}
    with open("out.shapes.json", "w") as f:
        json.dump(lines, f)
    header = "# theta rho_center rho_begin rho_end correlation\n"
    with open("out.rho_theta.txt", "w") as f:
        f.write(header + "".join(f"{t:.4f} {c:.4f} {b:.4f} {e:.4f} {r:.4f}\n" for t, c, b, e, r in bands))
    with open("out.txt", "w") as f:
        f.write("# ρ は元の画像の画素\n" + header + "".join(
            f"{t:.4f} {c * scale:.4f} {b * scale:.4f} {e * scale:.4f} {r:.4f}\n" for t, c, b, e, r in bands))
    with open("out.pickle", "wb") as f:
        pickle.dump(_state, f)
    print(f"バンド {len(bands)} 本")


# バンド抽出
def run():
    global _state
    for m in (params, file, mask):
        importlib.reload(m)
    size = params.size

    # 画像を読み込み、中央の正方形を size × size に縮小
    image = np.asarray(Image.open(file.filepath).convert("F"), float)
    h, w = image.shape
    s = min(h, w)
    square = image[(h - s) // 2:(h - s) // 2 + s, (w - s) // 2:(w - s) // 2 + s]
    rescaled = resize(square, (size, size), anti_aliasing=True)
    _save8("out.rescaled.png", rescaled)
    print(f"読み込み: {file.filepath} ({w}×{h}) → {size}×{size}")

    # マスクをかけてRadon変換し、マスクのRadon変換で割る
    thetas = np.arange(0, 180, params.theta_step)
    R = radon(rescaled * mask.mask, thetas, circle=True)
    Rm = radon(mask.mask.astype(float), thetas, circle=True)
    inside = Rm > 0
    R = np.where(inside, R / np.where(inside, Rm, 1), 0)
    R[~inside] = R[inside].mean()  # 円の外は平均値で埋める（縁が段差にならないように）
    _save8("out.radon.png", R)
    print(f"Radon変換: θ {len(thetas)} 本")

    # ρ方向に平滑化して微分
    d1 = gaussian_filter1d(R, params.sigma, axis=0, order=1)
    d2 = gaussian_filter1d(R, params.sigma, axis=0, order=2)
    _save8("out.1st_derivative.png", d1)
    _save8("out.2nd_derivative.png", d2)
    Image.fromarray(d2.astype(np.float32)).save("out.2nd_derivative.tif")

    _state = {"bands": [], "radon": R, "d2": d2, "size": size, "scale": s / size, "mask": mask.mask}

    # 2次微分の極小（明るいバンドの中心：同じバンドとみなす距離の範囲で最小）を相関値の高い順に
    window = (int(2 * params.min_distance_rho + 1), int(2 * params.min_distance_theta / params.theta_step + 1))
    minima = (d2 == minimum_filter(d2, size=window, mode="nearest")) & (d2 < 0) & inside
    candidates = sorted((_band(j, i) for i, j in zip(*np.nonzero(minima))), key=lambda b: -b[4])
    for band in candidates:
        if len(_state["bands"]) >= params.num_bands or band[4] < params.min_correlation:
            break
        # 幅が 2σ 未満の極小は平滑化で生じ得ないノイズなので除く
        if band[3] - band[2] >= 2 * params.sigma and not any(_near(band, b) for b in _state["bands"]):
            _state["bands"].append(band)
    _write()


# 表の行（0始まり）のバンドを削除
def removeBands(rows):
    bands = _load()["bands"]
    for row in sorted(rows, reverse=True):
        del bands[row]
    _write()


# バンドの中心位置を変更（θ と端はそのまま）
def editBandCenter(center, row):
    _load()["bands"][row][1] = float(center)
    _write()


# θ と両端を指定してバンドを追加（中心は両端の間の2次微分の最小）
def addBand_theta_edges(theta, begin, end):
    _load()
    col = _state["d2"][:, _column(theta)]
    c = len(col) // 2
    lo, hi = max(0, math.ceil(begin + c)), min(len(col) - 1, math.floor(end + c))
    center = lo + int(np.argmin(col[lo:hi + 1])) - c if lo <= hi else (begin + end) / 2
    _state["bands"].append([float(theta), float(center), float(begin), float(end), _correlation(_column(theta), begin, end)])
    _write()


# θ, ρ の位置（2次微分のグラフで右クリック）にバンドを追加
def addBand_theta_rho(theta, rho):
    _load()
    band = _band_theta_rho(theta, rho)
    if band is None:
        print("バンドが見つかりません")
        return
    _state["bands"].append(band)
    _write()


# 既存のバンドの交点（晶帯軸）2つを通るバンドを生成
def addBandsFrom4Bands():
    bands, size, inside = _load()["bands"], _state["size"], _state["mask"]
    c = size // 2

    # 交点（マスクの内側のみ）と、それを作る2本のバンド
    points = []
    for a, b in itertools.combinations(range(len(bands)), 2):
        (t1, r1), (t2, r2) = [(math.radians(bands[k][0]), bands[k][1]) for k in (a, b)]
        if abs(math.sin(t1 - t2)) < 1e-6:
            continue
        u, v = np.linalg.solve([[math.cos(t1), -math.sin(t1)], [math.cos(t2), -math.sin(t2)]], [r1, r2])
        x, y = int(round(u + c)), int(round(v + c))
        if 0 <= x < size and 0 <= y < size and inside[y, x]:
            points.append(((u, v), {a, b}))

    # 4本の異なるバンドが作る2つの交点を通る直線
    candidates = []
    for (p, ab), (q, cd) in itertools.combinations(points, 2):
        if ab & cd:
            continue
        theta = math.degrees(math.atan2(q[0] - p[0], q[1] - p[1])) % 180
        t = math.radians(theta)
        line = [theta, p[0] * math.cos(t) - p[1] * math.sin(t)]
        if not any(_near(line, b) for b in bands + candidates):
            candidates.append(line)

    added = 0
    for theta, rho in candidates:
        band = _band_theta_rho(theta, rho)
        if band is not None and band[4] >= params.min_correlation and not any(_near(band, b) for b in bands):
            bands.append(band)
            added += 1
    print(f"交点から {added} 本のバンドを追加")
    _write()

# EBSD.py のテスト：描いた合成パターン（円の中の明るいバンド）で、バンド抽出と編集の規則を確かめる
import glob, json, math, os, shutil, subprocess, sys, tempfile, unittest
import numpy as np
from PIL import Image

PYTHON = os.path.join(os.path.dirname(__file__), "..", "..", "src", "python")
SIZE = 256  # params.py の size
# 描くバンド (θ, ρ)：最後の1本は、最初の2本の交点と次の2本の交点を通る
BANDS = [(15, 20), (100, 10), (55, -45), (140, -30), (161.6805, -12.1595)]


def rho_of(theta, x, y):
    t = math.radians(theta)
    return (x - SIZE // 2) * math.cos(t) - (y - SIZE // 2) * math.sin(t)


def table():
    with open("out.rho_theta.txt") as f:
        return [list(map(float, l.split(" "))) for l in f if not l.startswith("#")]


def find(rows, theta, rho):
    return [r for r in rows if abs(r[0] - theta) < 1 and abs(r[1] - rho) <= 1]


class EBSDTest(unittest.TestCase):
    def setUp(self):
        # 幅 8 の明るいバンドを描いた 320×300 の RGB TIFF（中央の 300×300 が解析される）
        self.dir = tempfile.mkdtemp()
        s = 300 / SIZE
        y, x = np.mgrid[:300, :320]
        u, v = (x - 10 + 0.5) / s - 0.5, (y + 0.5) / s - 0.5
        img = np.full(x.shape, 60.0)
        for theta, rho in BANDS:
            img[abs(rho_of(theta, u, v) - rho) < 4] += 60
        img += np.random.default_rng(0).normal(0, 5, img.shape)
        Image.fromarray(np.clip(img, 0, 255).astype(np.uint8)).convert("RGB").save(os.path.join(self.dir, "p.tif"))
        out = os.path.join(self.dir, "p.tif.out")
        os.mkdir(out)
        for f in glob.glob(os.path.join(PYTHON, "*.py")):
            shutil.copy(f, out)
        with open(os.path.join(out, "file.py"), "w") as f:
            f.write('filepath = "../p.tif"\n')
        self.cwd = os.getcwd()
        os.chdir(out)
        sys.path.insert(0, out)
        for m in ("EBSD", "params", "file", "mask"):
            sys.modules.pop(m, None)
        import EBSD
        self.EBSD = EBSD

    def tearDown(self):
        os.chdir(self.cwd)
        sys.path.remove(os.path.join(self.dir, "p.tif.out"))
        shutil.rmtree(self.dir)

    def test_run_finds_drawn_bands(self):
        self.EBSD.run()
        rows = table()
        for theta, rho in BANDS:
            found = find(rows, theta, rho)
            self.assertTrue(found, (theta, rho, rows))
            self.assertLess(found[0][2], found[0][1])
            self.assertGreater(found[0][3], found[0][1])
        for name in ("rescaled.png", "radon.png", "1st_derivative.png", "2nd_derivative.png", "2nd_derivative.tif", "txt", "pickle"):
            self.assertTrue(os.path.exists("out." + name), name)
        with Image.open("out.radon.png") as radon:
            self.assertEqual(radon.size, (360, SIZE))
        # 中心線の線分は描いたバンドの上にある
        with open("out.shapes.json") as f:
            shapes = json.load(f)
        self.assertEqual(len(shapes["band-center"]), len(rows))
        self.assertEqual(len(shapes["band-edge-2nd"]), len(rows))
        for theta, rho in BANDS:
            segments = [s for s in shapes["band-center"]
                        if all(abs(rho_of(theta, x, y) - rho) < 1.5 for x, y in (s[:2], s[2:], ((s[0] + s[2]) / 2, (s[1] + s[3]) / 2)))]
            self.assertTrue(segments, (theta, rho))

    def test_edits_change_the_table_also_after_restart(self):
        self.EBSD.run()
        before = table()
        first = find(before, *BANDS[0])[0]
        i = before.index(first)
        script = (f"import EBSD; EBSD.removeBands([{i}]); EBSD.editBandCenter(12.5, 0); "
                  f"EBSD.addBand_theta_edges({first[0]}, {first[2]}, {first[3]}); EBSD.addBand_theta_rho({first[0] + 0.2}, {first[1] + 2})")
        subprocess.run([sys.executable, "-c", script], check=True, capture_output=True)
        after = table()
        rest = before[:i] + before[i + 1:]
        self.assertEqual(len(after), len(before) + 1)
        self.assertEqual(after[0][1], 12.5)
        self.assertEqual([r[0] for r in after[:len(rest)]], [r[0] for r in rest])
        self.assertEqual(after[1:len(rest)], rest[1:])
        # 両端から：中心は両端の間の2次微分の最小、θ と両端はそのまま
        self.assertEqual(after[-2][0], first[0])
        self.assertEqual(after[-2][2:4], first[2:4])
        self.assertAlmostEqual(after[-2][1], first[1], delta=1)
        # θ, ρ から：近くの2次微分の極小がバンドになる
        self.assertTrue(find(after[-1:], *BANDS[0]))
        self.assertGreater(after[-1][4], 0.5)

    def test_bands_from_intersections(self):
        self.EBSD.run()
        rows = table()
        self.EBSD.removeBands([rows.index(find(rows, *BANDS[4])[0])])
        before = table()
        self.EBSD.addBandsFrom4Bands()
        after = table()
        self.assertEqual(after[:len(before)], before)
        added = after[len(before):]
        self.assertTrue(find(added, *BANDS[4]), added)
        for band in added:
            self.assertFalse(find(before, band[0], band[1]), band)


if __name__ == "__main__":
    unittest.main()

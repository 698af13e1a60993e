# 検出器の範囲：画像中央の円（半径は params.py）
import numpy as np
import params

_y, _x = np.mgrid[:params.size, :params.size] - params.size // 2
mask = _x ** 2 + _y ** 2 <= (params.mask_radius * params.size / 2) ** 2

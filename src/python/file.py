# 解析する回折ファイル（プログラムが書き換えます）
filepath = "{{filepath}}"

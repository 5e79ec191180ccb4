#!/bin/bash
# 少女たちのエデンを Debian で動かし、テストするのに要るパッケージを入れる（root で実行）
set -euo pipefail
apt-get update
DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb xauth fonts-ipafont-gothic imagemagick xdotool

#!/usr/bin/env bash
# Installs what is missing (Debian packages), builds everything and runs all tests under Mono and Xvfb.
# Usage, as root from the repository root: bash tests/run.sh
set -u
cd "$(dirname "$0")/.."
root=$(pwd)
export DEBIAN_FRONTEND=noninteractive MONO_IOMAP=all

pkgs="mono-complete xvfb sqlite3 libgdiplus"
missing=""
for p in $pkgs; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
  apt-get update -qq && apt-get install -y -qq $missing >/dev/null || { echo "apt-get install failed:$missing"; exit 1; }
fi

dotnet build BackEnd.slnx -v q -nologo || exit 1

rm -rf "$root/tests/results"
xvfb-run -a -s "-screen 0 1024x768x24" \
  dotnet test BackEnd.slnx --no-build --logger "trx;LogFileName=results.trx" --results-directory "$root/tests/results"
rc=$?
exit $rc

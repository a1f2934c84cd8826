#!/usr/bin/env bash
# Installs what is missing (Debian packages), builds everything and runs all tests under Mono and Xvfb.
# Usage, as root from the repository root: bash tests/run.sh
set -u
cd "$(dirname "$0")/.."
root=$(pwd)
export DEBIAN_FRONTEND=noninteractive MONO_IOMAP=all

pkgs="mono-complete xvfb sqlite3 libsqlcipher0 libgdiplus mariadb-server unixodbc odbc-mariadb libsqliteodbc"
missing=""
for p in $pkgs; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
  apt-get update -qq && apt-get install -y -qq $missing >/dev/null || { echo "apt-get install failed:$missing"; exit 1; }
fi

# MariaDB on 127.0.0.1:3306 with database and user "artemis", reached over ODBC by the driver name
# that DBCLACT.MySqlDbCon builds ("MySQL ODBC 3.5.1 Driver").
started_mariadb=""
if ! mysqladmin ping >/dev/null 2>&1; then
  service mariadb start >/dev/null || { echo "MariaDB did not start"; exit 1; }
  started_mariadb=1
fi
mysql -e "CREATE DATABASE IF NOT EXISTS artemis; CREATE USER IF NOT EXISTS 'artemis'@'localhost' IDENTIFIED BY 'artemis';
  CREATE USER IF NOT EXISTS 'artemis'@'127.0.0.1' IDENTIFIED BY 'artemis';
  GRANT ALL ON artemis.* TO 'artemis'@'localhost'; GRANT ALL ON artemis.* TO 'artemis'@'127.0.0.1';" || exit 1
maodbc=$(dpkg -L odbc-mariadb | grep '/libmaodbc.so$' | head -1)
printf '[MySQL ODBC 3.5.1 Driver]\nDriver=%s\n' "$maodbc" > /tmp/artemis-odbcinst.ini
odbcinst -i -d -r -f /tmp/artemis-odbcinst.ini >/dev/null 2>&1 || odbcinst -i -d -f /tmp/artemis-odbcinst.ini >/dev/null

dotnet build BackEnd.slnx -v q -nologo || exit 1

rm -rf "$root/tests/results"
xvfb-run -a -s "-screen 0 1024x768x24" \
  dotnet test BackEnd.slnx --no-build --logger "trx;LogFileName=results.trx" --results-directory "$root/tests/results"
rc=$?
[ -n "$started_mariadb" ] && service mariadb stop >/dev/null
exit $rc

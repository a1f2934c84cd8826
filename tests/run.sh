#!/usr/bin/env bash
# Installs what is missing (Debian packages), builds everything and runs all tests under Mono and Xvfb,
# with the servers the tests use on 127.0.0.1, stopped again at the end.
# Usage, as root from the repository root: bash tests/run.sh
set -u
cd "$(dirname "$0")/.."
root=$(pwd)
export DEBIAN_FRONTEND=noninteractive MONO_IOMAP=all

pkgs="mono-complete mono-fastcgi-server4 nginx-light xvfb sqlite3 libsqlcipher0 libgdiplus mariadb-server unixodbc odbc-mariadb
  libsqliteodbc gcc libcurl4-openssl-dev python3 python3-pyftpdlib espeak-ng"
missing=""
for p in $pkgs; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
  apt-get update -qq && apt-get install -y -qq $missing >/dev/null || { echo "apt-get install failed:$missing"; exit 1; }
fi

pids=""
started_mariadb=""
stop() {
  [ -n "$pids" ] && kill $pids 2>/dev/null
  [ -n "$started_mariadb" ] && service mariadb stop >/dev/null
}
trap stop EXIT

# MariaDB on 127.0.0.1:3306 with database and user "artemis", reached over ODBC by the driver name
# that DBCLACT.MySqlDbCon builds ("MySQL ODBC 3.5.1 Driver").
if ! mysqladmin ping >/dev/null 2>&1; then
  service mariadb start >/dev/null || { echo "MariaDB did not start"; exit 1; }
  started_mariadb=1
fi
mysql -e "CREATE DATABASE IF NOT EXISTS artemis; CREATE USER IF NOT EXISTS 'artemis'@'localhost' IDENTIFIED BY 'artemis';
  CREATE USER IF NOT EXISTS 'artemis'@'127.0.0.1' IDENTIFIED BY 'artemis';
  GRANT ALL ON artemis.* TO 'artemis'@'localhost'; GRANT ALL ON artemis.* TO 'artemis'@'127.0.0.1';" || exit 1
maodbc=$(dpkg -L odbc-mariadb | grep '/libmaodbc.so$' | head -1)
printf '[MySQL ODBC 3.5.1 Driver]\nDriver=%s\nThreading=2\n' "$maodbc" > /tmp/artemis-odbcinst.ini
odbcinst -i -d -f /tmp/artemis-odbcinst.ini >/dev/null

# The WinINet stand-in for FTPClass (stubs/wininet), copied beside Artemis.dll by the build.
gcc -shared -fPIC -O2 -o stubs/wininet/libwininet.so stubs/wininet/wininet.c -lcurl || exit 1

dotnet build BackEnd.slnx -v q -nologo || exit 1

# FTP server on 127.0.0.1:21 (FTPClass fixes port 21), user artemis.
ftproot=$(mktemp -d)
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 21 -u artemis -P artemis -d "$ftproot" -w >/dev/null 2>&1 &
pids="$pids $!"
# The TalkBox stand-in, reached through http_proxy.
/usr/bin/python3 stubs/talkbox/talkbox_proxy.py 18080 &
pids="$pids $!"
# ASP.NET on 127.0.0.1:18081 for AXPC.WebMsgBox, with the tests' own page: Debian's xsp4 dies on
# Mono 6.8 (Mono.Security has no Protocol.Tls), so the FastCGI server of the same xsp package runs
# the page behind nginx.
mkdir -p tests/web/bin && cp -r 001_Artemis/src/Artemis/bin/Debug/net48/. tests/web/bin/
web=$(mktemp -d)
fastcgi-mono-server4 --socket=tcp:127.0.0.1:18082 --applications=/:"$root/tests/web" >/dev/null 2>&1 &
pids="$pids $!"
cat > "$web/nginx.conf" <<CONF
worker_processes 1;
pid $web/nginx.pid;
error_log $web/error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $web; fastcgi_temp_path $web; proxy_temp_path $web; uwsgi_temp_path $web; scgi_temp_path $web;
  server {
    listen 127.0.0.1:18081;
    root $root/tests/web;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:18082;
    }
  }
}
CONF
nginx -c "$web/nginx.conf" -g 'daemon off;' &
pids="$pids $!"
for port in 21 18080 18081 18082; do
  for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
done

rm -rf "$root/tests/results"
http_proxy=http://127.0.0.1:18080 no_proxy=127.0.0.1,localhost xvfb-run -a -s "-screen 0 1024x768x24" \
  dotnet test BackEnd.slnx --no-build --logger "trx;LogFileName=results.trx" --results-directory "$root/tests/results"

#!/usr/bin/env bash
# Starts the stand-in application server, fastcgi-mono-server4 serving the site and nginx in
# front of it, all on loopback; stop.sh stops them. Build first: dotnet build Backend.slnx
set -e
here=$(cd "$(dirname "$0")" && pwd)
run=/tmp/datasnap-site
mkdir -p "$run"
ln -sfn "$here/src" "$run/site"
port=$(sed -n 's/.*key="DSPort" value="\([0-9]*\)".*/\1/p' "$here/src/Web.config")

mono "$here/../stubs/DataSnapServer/bin/DataSnapServer.exe" "$port" > "$run/server.log" 2>&1 &
echo $! > "$run/server.pid"
fastcgi-mono-server4 /applications=/:"$here/src" /socket=tcp:127.0.0.1:9000 > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -p "$run" -e "$run/error.log" -c "$here/nginx.conf"

for p in "$port" 9000 8080; do
  for i in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/$p) 2>/dev/null && break; sleep 0.2; done
done
echo "http://127.0.0.1:8080/MainForm.aspx"

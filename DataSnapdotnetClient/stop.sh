#!/usr/bin/env bash
# Stops what start.sh started.
run=/tmp/datasnap-site
nginx -p "$run" -e "$run/error.log" -c "$(cd "$(dirname "$0")" && pwd)/nginx.conf" -s quit 2>/dev/null
for f in fastcgi server; do
  [ -f "$run/$f.pid" ] && kill "$(cat "$run/$f.pid")" 2>/dev/null
  rm -f "$run/$f.pid"
done
exit 0

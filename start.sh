#!/usr/bin/env bash
# Builds and starts Back end on http://127.0.0.1:8080 with the stand-ins it needs:
# the test certificates and key containers, the FSS service stand-in (https://localhost:8443/eln).
# "bash start.sh stop" stops what it started.
set -e
cd "$(dirname "$0")"
run=host/run

stop() {
    for p in $run/*.pid; do [ -f "$p" ] && kill "$(cat "$p")" 2>/dev/null || true; rm -f "$p"; done
}

stop
[ "$1" = stop ] && exit 0

dotnet build Backend.slnx -v q -nologo
bash stubs/certs/install.sh
mkdir -p $run
mono stubs/FssService/bin/FssService.exe > $run/fss.log 2>&1 &
echo $! > $run/fss.pid
fastcgi-mono-server4 /applications=/:"$PWD/src/MinoLor.Fss.Web.Api" /socket=tcp:127.0.0.1:9000 > $run/fastcgi.log 2>&1 &
echo $! > $run/fastcgi.pid
nginx -p "$PWD/host/" -c "$PWD/host/nginx.conf"

for i in $(seq 1 60); do
    curl -sf http://127.0.0.1:8080/api/NotWork > /dev/null && { echo "Back end: http://127.0.0.1:8080"; exit 0; }
    sleep 2
done
echo "Back end did not start; see $run/" >&2
exit 1

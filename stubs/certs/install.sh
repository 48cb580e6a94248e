#!/bin/sh
# Installs the test GOST certificates and key containers (stand-in for a GOST crypto provider setup)
# and makes the test TLS certificate trusted by Mono.
set -e
dir=$(cd "$(dirname "$0")" && pwd)
mkdir -p /var/lib/gost-keys
cp "$dir"/keys/*.key /var/lib/gost-keys/
chmod 755 /var/lib/gost-keys
chmod 644 /var/lib/gost-keys/*.key
for f in "$dir"/*.cer; do
	certmgr -add -c My "$f" >/dev/null
	certmgr -add -c -m My "$f" >/dev/null
done
cp "$dir/../tls/localhost.crt" /usr/local/share/ca-certificates/backend-localhost.crt
update-ca-certificates >/dev/null 2>&1
cert-sync --quiet /etc/ssl/certs/ca-certificates.crt

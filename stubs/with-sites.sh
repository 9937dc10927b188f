#!/usr/bin/env bash
# Stand-in for the six company-directory sites: runs a command while the stand-in serves them.
# Usage: bash stubs/with-sites.sh COMMAND [ARGS...]
# It makes the certificate trusted (cert.sh), builds and starts the stand-in on 127.0.0.1:$STANDIN_PORT
# (18080 by default), runs COMMAND with http_proxy pointing at it, stops the stand-in and exits as COMMAND did.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
port="${STANDIN_PORT:-18080}"
bash "$here/cert.sh"
dotnet build "$here/Sites.csproj" -c Release -o "$here/bin/out" -v q -nologo >/dev/null
dotnet "$here/bin/out/Sites.dll" "$port" "$here/companies.txt" "$here/cert/site.pfx" > "$here/bin/sites.log" 2>&1 &
sites=$!
trap 'kill $sites 2>/dev/null' EXIT
for i in $(seq 50); do
  curl -s -o /dev/null -x "http://127.0.0.1:$port" http://stand-in.invalid/ && break
  sleep 0.2
done
set +e
http_proxy="http://127.0.0.1:$port" "$@"

#!/bin/bash
# Builds dalviDor, creates its SQLite database from schema.sql when missing, and serves it with
# fastcgi-mono-server4 behind nginx on 127.0.0.1:${PORT:-8080}. Ctrl-C stops both.
set -e
cd "$(dirname "$0")"
ROOT=$(pwd); SRC=$ROOT/src; RUN=$ROOT/.run
PORT=${PORT:-8080}; FCGI=${FCGI_PORT:-9001}
dotnet build src/dalviDor.csproj -nologo -v q
[ -f src/App_Data/dalviDor.db ] || sqlite3 src/App_Data/dalviDor.db < src/App_Data/schema.sql
mkdir -p "$RUN/tmp"
sed -e "s|__PORT__|$PORT|g; s|__FCGI__|$FCGI|g; s|__SRC__|$SRC|g; s|__RUN__|$RUN|g" nginx.conf > "$RUN/nginx.conf"
fastcgi-mono-server4 /applications=/:"$SRC"/ /socket=tcp:127.0.0.1:$FCGI &
FPID=$!
trap 'kill $FPID 2>/dev/null' EXIT
echo "dalviDor on http://127.0.0.1:$PORT/"
nginx -c "$RUN/nginx.conf"

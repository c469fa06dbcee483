#!/usr/bin/env bash
# Starts the site on http://127.0.0.1:8080/ with the SQL Server stand-in on the SQLite file given
# (src/App_Data/meituan_exp.db when none is), made from src/App_Data/meituan_exp.sql if missing.
# Stopping it (Ctrl-C) stops them all.
set -e
cd "$(dirname "$0")"
db=$(realpath "${1:-src/App_Data/meituan_exp.db}")
mcs -r:Mono.Data.Sqlite -r:System.Data stubs/SqlServer.cs
[ -f "$db" ] || sqlite3 "$db" < src/App_Data/meituan_exp.sql
trap 'kill $(jobs -p) 2>/dev/null' EXIT
trap exit INT TERM
mono stubs/SqlServer.exe "$db" &
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD" -c nginx.conf -g 'daemon off;' &
wait -n

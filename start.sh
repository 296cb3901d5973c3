#!/bin/bash
# Builds both web apps and serves them on http://127.0.0.1:8080 until stopped: the SQL Server
# stand-in (stubs/sqlserver.py) with the schema and any .sql files given here, fastcgi-mono-server4
# and nginx in front of it.
set -e
cd "$(dirname "$0")"
for app in src/Update_App src/Roaming/Update_App; do
    dotnet build -nologo -v q -nodeReuse:false -p:UseSharedCompilation=false "$app" > /dev/null
done
mkdir -p run
trap 'kill $(jobs -p) 2> /dev/null' EXIT
python3 stubs/sqlserver.py src/Update_App/App_Data/NF_File.sql "$@" &
fastcgi-mono-server4 --socket=tcp:127.0.0.1:9000 --applications=/Update_App:src/Update_App,/Roaming/Update_App:src/Roaming/Update_App &
nginx -p "$PWD/" -c nginx.conf -e stderr &
wait -n

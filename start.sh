#!/bin/bash
# Builds the site, starts MariaDB, loads the schema and sample data, and serves src/ on
# http://127.0.0.1:8080 until stopped. "bash start.sh test" runs the tests against it instead,
# then stops the site.
set -e
cd "$(dirname "$0")"
dotnet build src/THprint.csproj
mysqladmin ping >/dev/null 2>&1 || service mariadb start
mysql -uroot -e "CREATE DATABASE IF NOT EXISTS otbooking;
  CREATE USER IF NOT EXISTS 'otuser'@'localhost' IDENTIFIED BY 'otpass';
  CREATE USER IF NOT EXISTS 'otuser'@'127.0.0.1' IDENTIFIED BY 'otpass';
  GRANT ALL ON otbooking.* TO 'otuser'@'localhost';
  GRANT ALL ON otbooking.* TO 'otuser'@'127.0.0.1';"
mysql -uroot otbooking < db/schema.sql
mysql -uroot otbooking < db/sample.sql

export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD/" -c conf/nginx.conf &
trap 'kill $(jobs -p) 2>/dev/null' EXIT

if [ "$1" = test ]; then
    for _ in $(seq 60); do
        curl -s -o /dev/null "http://127.0.0.1:8080/THprint.aspx" && break
        sleep 1
    done
    dotnet test tests/THprint.Tests.csproj
else
    echo "Serving http://127.0.0.1:8080/THprint.aspx?FromDate=01/12/2026&ToDate=31/12/2026&Theatre=&Checked=1"
    wait
fi

#!/usr/bin/env bash
# Starts the program's database: Debian's PostgreSQL on 127.0.0.1:$PGPORT (default 5432) in a fresh
# data directory, the schema 002_LordeRia/db/schema.sql and then db/users.sql (the site's users and
# texts) loaded into a new database "lorderia", and in
# front of it the SQL Server stand-in (stubs/SqlServer, from the build) on 127.0.0.1:$SQLPORT
# (default 1433). Stop both with scripts/db-stop.sh. Logs go to $run (below).
set -eu
cd "$(dirname "$0")/.."
PGPORT=${PGPORT:-5432}
SQLPORT=${SQLPORT:-1433}
run=/tmp/lorderia-db-$PGPORT
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
PGPORT=$PGPORT bash scripts/db-stop.sh
rm -rf "$run"
mkdir -p "$run"
[ "$(id -u)" = 0 ] && chown postgres "$run"
as_pg "$bin/initdb" -D "$run/data" -U postgres --auth=trust -E UTF8 >"$run/initdb.log"
as_pg "$bin/pg_ctl" -D "$run/data" -l "$run/postgres.log" -w -o "-h 127.0.0.1 -p $PGPORT -k $run" start >/dev/null
psql -h 127.0.0.1 -p "$PGPORT" -U postgres -q -c "CREATE DATABASE lorderia"
psql -h 127.0.0.1 -p "$PGPORT" -U postgres -d lorderia -q -v ON_ERROR_STOP=1 -f 002_LordeRia/db/schema.sql \
  -f 002_LordeRia/db/users.sql >/dev/null
nohup mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe --port "$SQLPORT" \
  --pg "Host=127.0.0.1;Port=$PGPORT;Username=postgres" >"$run/standin.log" 2>&1 &
echo $! >"$run/standin.pid"
for i in $(seq 100); do
  (echo >/dev/tcp/127.0.0.1/"$SQLPORT") 2>/dev/null && exit 0
  sleep 0.2
done
echo "SQL Server stand-in did not start; see $run/standin.log" >&2
exit 1

#!/usr/bin/env bash
# Stops what scripts/db-start.sh started (for the same PGPORT): the SQL Server stand-in and PostgreSQL.
set -u
PGPORT=${PGPORT:-5432}
run=/tmp/lorderia-db-$PGPORT
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
if [ -f "$run/standin.pid" ]; then
  kill "$(cat "$run/standin.pid")" 2>/dev/null
  rm -f "$run/standin.pid"
fi
if [ -f "$run/data/postmaster.pid" ]; then
  if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$bin/pg_ctl" -D "$run/data" -m fast -w stop >/dev/null
  else "$bin/pg_ctl" -D "$run/data" -m fast -w stop >/dev/null; fi
fi
exit 0

#!/usr/bin/env bash
# Starts the local PostgreSQL that stands for SQL Server (127.0.0.1:5432) and makes sure the
# login the program and the tests use exists: user belvivex, password belvivex (may create databases).
set -e
if ! command -v pg_ctlcluster >/dev/null; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
ver=$(ls /usr/lib/postgresql | sort -n | tail -1)
pg_lsclusters -h | grep -q "^$ver main" || pg_createcluster "$ver" main >/dev/null
pg_ctlcluster "$ver" main start 2>/dev/null || true
for i in $(seq 1 30); do pg_isready -h 127.0.0.1 -q && break; sleep 1; done
su postgres -c "psql -qtAc \"SELECT 1 FROM pg_roles WHERE rolname='belvivex'\"" | grep -q 1 ||
  su postgres -c "psql -qc \"CREATE ROLE belvivex LOGIN SUPERUSER PASSWORD 'belvivex'\""
echo "PostgreSQL ready on 127.0.0.1:5432 (user belvivex)"

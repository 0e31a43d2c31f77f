#!/usr/bin/env bash
# Brings up the PostgreSQL that the SQL Server stand-in hands its SQL to: installs Debian's
# postgresql when it is missing, starts the cluster when it is down, and makes the login role
# salepromotion (password salepromotion, may create databases) when it is not there.
set -euo pipefail
if ! command -v pg_lsclusters >/dev/null; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
cluster=$(pg_lsclusters -h | head -n 1)
[ -n "$cluster" ] || { echo "no PostgreSQL cluster" >&2; exit 1; }
read -r version name _ status _ <<<"$cluster"
[ "$status" = online ] || pg_ctlcluster "$version" "$name" start
for i in $(seq 30); do su postgres -c "psql -qtAc 'select 1'" >/dev/null 2>&1 && break; sleep 1; done
su postgres -c "psql -qtAc \"select 1 from pg_roles where rolname='salepromotion'\"" | grep -q 1 ||
    su postgres -c "psql -qc \"create role salepromotion login createdb password 'salepromotion'\""

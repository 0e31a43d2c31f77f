#!/usr/bin/env bash
# Brings up PostgreSQL and the SQL Server stand-in with db/schema.sql loaded, then runs the example
# with the arguments given (PRODUCT QTY PRICE ...). PORT picks the stand-in's port (14330).
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/SqlServer/pg-up.sh
su postgres -c "psql -qtAc \"select 1 from pg_database where datname='salepromotion'\"" | grep -q 1 ||
    su postgres -c "createdb -O salepromotion salepromotion"
export PGPASSWORD=salepromotion
psql -qtA -h 127.0.0.1 -U salepromotion -d salepromotion -c "select to_regclass('sp_rules')" | grep -q . ||
    psql -q -h 127.0.0.1 -U salepromotion -d salepromotion -f db/schema.sql
dotnet build -v q -nologo stubs/SqlServer/SqlServer.csproj >/dev/null
dotnet build -v q -nologo example/Example.csproj >/dev/null
port=${PORT:-14330}
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll "$port" >/dev/null &
standin=$!
trap 'kill $standin' EXIT
for i in $(seq 100); do (echo >/dev/tcp/127.0.0.1/"$port") 2>/dev/null && break; sleep 0.2; done
export SELNOTEC_CONNECTION_STRING="Data Source=127.0.0.1,$port;Initial Catalog=salepromotion;User ID=sa;Password=sa;Encrypt=false"
dotnet example/bin/Debug/net10.0/Example.dll "$@"

#!/usr/bin/env bash
# bash run.sh test: brings up PostgreSQL with a fresh database, and the SQL Server stand-in, builds and runs the tests.
# bash run.sh start: the same, then starts DataQualityCheck.
set -euo pipefail
cd "$(dirname "$0")"
case "${1:-}" in
  test|start) ;;
  *) echo "usage: bash run.sh test|start" >&2; exit 2 ;;
esac

# PostgreSQL, with a fresh database of schema, built-ins and sample data.
pg_ctlcluster $(pg_lsclusters -h | head -n 1 | cut -d ' ' -f 1,2) start 2>/dev/null || true
as_postgres() { runuser -u postgres -- "$@"; }
as_postgres psql -q -c "do \$\$ begin create role dqc login password 'dqc'; exception when duplicate_object then null; end \$\$"
pkill -f SqlServerStandIn.exe || true
as_postgres dropdb --force --if-exists dataqualitycheck
as_postgres createdb -O dqc dataqualitycheck
PGPASSWORD=dqc psql -q -h 127.0.0.1 -U dqc -d dataqualitycheck -v ON_ERROR_STOP=1 -v root="$PWD" \
  -f stubs/sqlserver_builtins.sql -f db/DataQualityCheck.sql
rm -rf files && mkdir -p files/Import files/Backup files/DBDaywiseFiles files/BeforeDBDaywiseFiles

dotnet build -nologo -v q -clp:ErrorsOnly DataQualityCheck.slnx

# The SQL Server stand-in, on the Port of the ConnectionString in src/App.config.
mono stubs/bin/Debug/net48/SqlServerStandIn.exe &
standin=$!
trap "kill $standin" EXIT
port=$(grep -o 'Port=[0-9]*' src/App.config | cut -d = -f 2)
until (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; do kill -0 $standin; sleep 0.2; done

export MONO_IOMAP=all
display=""
[ -n "${DISPLAY:-}" ] || display="xvfb-run -a"
if [ "$1" = test ]; then
  $display dotnet test --no-build -nologo tests/DataQualityCheck.Tests.csproj
else
  $display mono src/bin/Debug/net48/DataQualityCheck.exe
fi

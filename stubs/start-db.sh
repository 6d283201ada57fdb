#!/usr/bin/env bash
# Stand-in for SQL Server: starts Debian's MariaDB in MSSQL mode ([name] quoting), with
# case-insensitive table names, on 127.0.0.1:3306 in its own data folder, and creates the
# login sa/sa and the databases the runs use (jag, CleanAc), each loaded from db/schema.sql and
# stubs/catalog.sql.
# Running it again leaves a running server and existing databases as they are.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
data=${DB_DATA_DIR:-$here/../.db-data}
mkdir -p "$data"
data=$(cd "$data" && pwd)
sock=$data/mysqld.sock
client() { mariadb --protocol=socket -S "$sock" -u root "$@"; }

if ! client -e 'select 1' >/dev/null 2>&1; then
  if [ ! -d "$data/db/mysql" ]; then
    mariadb-install-db --no-defaults --datadir="$data/db" --user="$(id -un)" --auth-root-authentication-method=normal >/dev/null
  fi
  mariadbd --no-defaults --datadir="$data/db" --socket="$sock" --pid-file="$data/mariadbd.pid" \
    --bind-address=127.0.0.1 --port=3306 --user="$(id -un)" \
    --sql-mode=MSSQL --lower-case-table-names=1 --log-error="$data/error.log" &
  for _ in $(seq 1 60); do client -e 'select 1' >/dev/null 2>&1 && break; sleep 1; done
  client -e 'select 1' >/dev/null || { cat "$data/error.log"; exit 1; }
fi

client -e "CREATE USER IF NOT EXISTS 'sa'@'%' IDENTIFIED BY 'sa'; GRANT ALL ON *.* TO 'sa'@'%' WITH GRANT OPTION;
           CREATE USER IF NOT EXISTS 'sa'@'localhost' IDENTIFIED BY 'sa'; GRANT ALL ON *.* TO 'sa'@'localhost' WITH GRANT OPTION;"
for db in jag CleanAc "$@"; do
  if [ -z "$(client -N -e "SHOW DATABASES LIKE '$db'")" ]; then
    client -e "CREATE DATABASE \`$db\`"
    cat "$here/../db/schema.sql" "$here/catalog.sql" | client "$db"
  fi
done

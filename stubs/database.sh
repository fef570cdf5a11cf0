#!/usr/bin/env bash
# Stand-in for the program's MySQL server: Debian's MariaDB with a data folder of its own on 127.0.0.1:10137,
# the root password that Code/MySQL.cs names, and database Selranix made anew from src/Selranix.sql.
# db.example, the host that MySQL.cs names, is pointed at this machine in /etc/hosts.
set -euo pipefail
cd "$(dirname "$0")/.."
data=/tmp/collectorpro-mariadb
client=(mariadb --protocol=tcp -h127.0.0.1 -P10137 -uroot -pYOUR_DB_PASSWORD)
grep -q '[[:space:]]db\.example\([[:space:]]\|$\)' /etc/hosts || echo '127.0.0.1 db.example' >> /etc/hosts
if ! "${client[@]}" -e 'SELECT 1' >/dev/null 2>&1; then
    rm -rf "$data" && mkdir -p "$data"
    mariadb-install-db --no-defaults --datadir="$data" --user=root --auth-root-authentication-method=normal >"$data.log" 2>&1
    mariadbd --no-defaults --datadir="$data" --user=root --bind-address=127.0.0.1 --port=10137 \
        --socket="$data/mysqld.sock" --pid-file="$data/mysqld.pid" >>"$data.log" 2>&1 &
    for i in $(seq 60); do [ -S "$data/mysqld.sock" ] && break; sleep 1; done
    mariadb --socket="$data/mysqld.sock" -uroot -e "
        ALTER USER 'root'@'localhost' IDENTIFIED BY 'YOUR_DB_PASSWORD';
        CREATE USER IF NOT EXISTS 'root'@'127.0.0.1';
        ALTER USER 'root'@'127.0.0.1' IDENTIFIED BY 'YOUR_DB_PASSWORD';
        GRANT ALL ON *.* TO 'root'@'127.0.0.1';"
fi
"${client[@]}" -e 'DROP DATABASE IF EXISTS Selranix; CREATE DATABASE Selranix;'
"${client[@]}" Selranix < src/Selranix.sql

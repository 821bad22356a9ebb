#!/bin/bash
# Installs MariaDB when it is missing, starts it, and makes a fresh database `ehr`
# (user ehr, password ehr) from db/schema.sql.
set -e
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null 2>&1 && [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
    mkdir -p /run/mysqld
    chown mysql:mysql /run/mysqld
    /usr/sbin/mariadbd --user=mysql --bind-address=127.0.0.1 >/tmp/mariadb.log 2>&1 &
    for i in $(seq 1 60); do
        mariadb-admin ping >/dev/null 2>&1 && break
        sleep 1
    done
fi
mariadb-admin ping
mariadb <<'SQL'
DROP DATABASE IF EXISTS ehr;
CREATE DATABASE ehr CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'ehr'@'localhost' IDENTIFIED BY 'ehr';
CREATE USER IF NOT EXISTS 'ehr'@'127.0.0.1' IDENTIFIED BY 'ehr';
GRANT ALL PRIVILEGES ON ehr.* TO 'ehr'@'localhost';
GRANT ALL PRIVILEGES ON ehr.* TO 'ehr'@'127.0.0.1';
SQL
mariadb ehr < schema.sql
echo "MariaDB is up with a fresh database ehr"

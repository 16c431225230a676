#!/bin/sh
# Stand-in for Microsoft Access: makes the empty database data\db/VocaBoek.accdb
# (an SQLite file) beside the exe from the schema, when it is missing.
# $1 = the exe's folder, $2 = src/data/VocaBoek.sql
db="$1/data\\db/VocaBoek.accdb"
[ -f "$db" ] && exit 0
mkdir -p "$1/data\\db"
sqlite3 "$db" < "$2"

#!/usr/bin/env bash
# Installs the Debian packages that building, testing and running the project need,
# when they are missing; apt-get update runs once, and only when something is missing.
set -u
PACKAGES="mono-devel mono-fastcgi-server4 nginx-light curl libgdiplus poppler-utils postgresql unrtf python3"
missing=""
for p in $PACKAGES; do
  dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq || exit 1
  apt-get install -y -qq $missing >/dev/null || exit 1
fi

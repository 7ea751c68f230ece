#!/usr/bin/env bash
# Installs what 017_ZalviRa (net48 Windows Forms) needs to run under Mono with Xvfb on Debian,
# only the packages that are missing.
set -e
need=""
for p in mono-runtime libmono-system-windows-forms4.0-cil libmono-system-drawing4.0-cil \
         libmono-system4.0-cil libmono-corlib4.5-cil libgdiplus xvfb xauth fonts-dejavu-core; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends $need
fi

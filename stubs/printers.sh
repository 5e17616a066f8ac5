#!/usr/bin/env bash
# The printers' stand-in: starts cupsd when it is not running and makes one CUPS PDF queue per printer
# (cups-pdf writes each paper of queue Q as a PDF into /tmp/cups-pdf/Q), then builds the winspool.drv
# stand-in into the folder given as $1, beside the assemblies.
set -euo pipefail
pgrep -x cupsd >/dev/null || cupsd
for i in $(seq 50); do lpstat -r >/dev/null 2>&1 && break; sleep 0.2; done
for queue in Cashier Kitchen1 Kitchen2 Copy1 Copy2; do
  printf 'Out /tmp/cups-pdf/%s\nLabel 1\n' "$queue" > "/etc/cups/cups-pdf-$queue.conf"
  lpadmin -p "$queue" -E -v "cups-pdf:/$queue" -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
done
gcc -shared -fPIC -o "$1/libwinspool.drv.so" "$(dirname "$0")/winspool.c"

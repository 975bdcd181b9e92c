#!/usr/bin/env bash
# The printer stand-in: CUPS with a cups-pdf printer as the default printer, so every printed
# ticket or report becomes a PDF (in ~/PDF by default).
pgrep -x cupsd >/dev/null || cupsd
for i in $(seq 1 20); do lpstat -r >/dev/null 2>&1 && break; sleep 0.5; done
lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
lpadmin -d PDF

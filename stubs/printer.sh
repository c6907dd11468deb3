#!/usr/bin/env bash
# Printer stand-in: a PDF printer from Debian's packages (cups, printer-driver-cups-pdf) takes the
# place of the default printer. This script installs nothing: it starts the print server and makes
# the PDF queue the default. Printed pages arrive as PDF files in $HOME/PDF.
set -e
running() { lpstat -r 2>/dev/null | grep -q "is running"; }
if ! running; then
    /usr/sbin/cupsd
    for i in $(seq 1 50); do running && break; sleep 0.2; done
fi
lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF

#!/usr/bin/env bash
# Stand-in for a real printer: Debian's CUPS with the cups-pdf driver as the default printer
# "PDF", so a print from the program (Mono's PrintDocument goes through libcups) becomes a PDF
# file. Run as root: installs cups and printer-driver-cups-pdf if missing, starts cupsd, adds the
# printer and makes it the default. Prints land in ~/PDF of the printing user (see
# /etc/cups/cups-pdf.conf).
set -e
if ! dpkg -s cups printer-driver-cups-pdf >/dev/null 2>&1; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq cups printer-driver-cups-pdf
fi
running() { lpstat -r 2>/dev/null | grep -q "scheduler is running"; }
running || cupsd
for i in $(seq 50); do running && break; sleep 0.2; done
lpadmin -p PDF -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd -E
lpadmin -d PDF
lpstat -d -v

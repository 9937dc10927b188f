#!/usr/bin/env bash
# Stand-in for the six company-directory sites: makes a certificate authority and, signed by it, a
# certificate for the sites reached over https, then makes the authority trusted on this machine
# (Debian's ca-certificates-mono copies it into Mono's store). Run as root; running it again is harmless.
# Each authority gets a name and a file of its own, so that two checkouts on one machine keep both trusted.
set -e
cd "$(dirname "$0")"
mkdir -p cert
cd cert
if [ ! -f site.pfx ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Stand-in sites CA $(date +%s%N)" -keyout ca.key -out ca.crt 2>/dev/null
  openssl req -newkey rsa:2048 -nodes -subj "/CN=www.bmlink.com" -keyout site.key -out site.csr 2>/dev/null
  printf 'subjectAltName=DNS:www.bmlink.com,DNS:cn.diytrade.com\nextendedKeyUsage=serverAuth\n' > site.ext
  openssl x509 -req -in site.csr -CA ca.crt -CAkey ca.key -CAcreateserial -days 825 -extfile site.ext -out site.crt 2>/dev/null
  openssl pkcs12 -export -inkey site.key -in site.crt -passout pass: -out site.pfx
fi
trusted=/usr/local/share/ca-certificates/stand-in-sites-$(openssl x509 -in ca.crt -noout -hash).crt
if [ ! -f "$trusted" ]; then
  cp ca.crt "$trusted"
  update-ca-certificates >/dev/null
fi

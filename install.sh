#!/bin/sh
# Installs what the build, the tests and both services need on Debian. Run as root; safe to run twice.
set -e
apt-get update
DEBIAN_FRONTEND=noninteractive apt-get install -y mono-runtime mono-devel mono-4.0-service \
    libmono-system-servicemodel4.0a-cil libmono-system-serviceprocess4.0-cil python3-aiosmtpd
# cRIORelay falls back to a fixed public IP when the default cRIO name does not resolve; the status
# e-mail goes to mail.example. Both must stay on this machine.
grep -q 'fountain-controller.example' /etc/hosts ||
    echo '127.0.0.1 fountain-controller.example mail.example' >> /etc/hosts
# The Default Pattern Service reads its patterns from Program Files, which is "" under Mono (MONO_IOMAP=all).
mkdir -p "/Brareto Fountain Control Group/Fountain Control Service/Fountain Patterns"
cp "$(dirname "$0")/DRARIRA.Pattern/Fountain Patterns/"*.ptrn "/Brareto Fountain Control Group/Fountain Control Service/Fountain Patterns/"

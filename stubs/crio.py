#!/usr/bin/env python3
"""Stand-in for the fountain's cRIO controller (a device, not rebuilt here).

Listens on UDP 127.0.0.1:30096, cRIORelay's end-point default port, and prints each packet it gets.
Given three status bytes (bollard, pump and environment bits), it answers each packet with them:
    python3 stubs/crio.py [BOLLARDS PUMPS ENVIRONMENT]
"""
import socket
import sys

status = bytes(int(b, 0) for b in sys.argv[1:4])
sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
sock.bind(("127.0.0.1", 30096))
while True:
    packet, sender = sock.recvfrom(65535)
    print("%d bytes from %s:%d: %s" % (len(packet), sender[0], sender[1], list(packet)), flush=True)
    if len(status) == 3:
        sock.sendto(status, sender)

#!/usr/bin/env python3
"""Stand-in for one SF6 density sensor on a serial line, for the sensor page and its tests.

It opens a pseudo-terminal, links the terminal's name to the path given, and answers the frames
that LoraEntity sends, as one sensor whose address, temperature (degrees C), pressure and density
are given on the command line:

    python3 stubs/sf6_sensor.py /dev/ttySF6 1 20.5 0.6 0.55

- address query 00 04 FF 00 00 01 00 0F: [address, 04, 02, 00, address, CRC]
- read [address, 04, 00 00, 00 03, CRC]: [address, 04, 06, temperature x100 (signed),
  pressure x10000, density x10000, CRC], words big-endian
- write [address, 06, FF 00, 00, new address, CRC]: the frame echoed, then it answers at the new
  address
A frame for another address, or with a wrong CRC, gets no answer. The CRC is Modbus CRC-16, low
byte first. It runs until it is stopped, and removes its link then.
"""
import os
import pty
import signal
import struct
import sys
import tty

ADDRESS_QUERY = bytes([0x00, 0x04, 0xFF, 0x00, 0x00, 0x01, 0x00, 0x0F])


def crc16(data):
    crc = 0xFFFF
    for byte in data:
        crc ^= byte
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return bytes([crc & 0xFF, crc >> 8])


def with_crc(frame):
    return frame + crc16(frame)


class Sensor:
    def __init__(self, address, temperature, pressure, density):
        self.address = address
        self.temperature = temperature
        self.pressure = pressure
        self.density = density

    def answer(self, frame):
        """The reply to one 8-byte request whose CRC is right, or None."""
        if frame == ADDRESS_QUERY:
            return with_crc(bytes([self.address, 0x04, 0x02, 0x00, self.address]))
        if frame[0] != self.address:
            return None
        if frame[1:6] == bytes([0x04, 0x00, 0x00, 0x00, 0x03]):
            data = struct.pack('>hHH', round(self.temperature * 100),
                               round(self.pressure * 10000), round(self.density * 10000))
            return with_crc(bytes([self.address, 0x04, len(data)]) + data)
        if frame[1:5] == bytes([0x06, 0xFF, 0x00, 0x00]):
            self.address = frame[5]
            return frame
        return None


def main():
    if len(sys.argv) != 6:
        sys.exit('usage: sf6_sensor.py LINK ADDRESS TEMPERATURE PRESSURE DENSITY')
    link = sys.argv[1]
    sensor = Sensor(int(sys.argv[2]), float(sys.argv[3]), float(sys.argv[4]), float(sys.argv[5]))

    master, slave = pty.openpty()
    tty.setraw(slave)  # no echo and no line editing: the bytes pass as they are
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    try:
        pending = b''
        while True:
            pending += os.read(master, 256)
            while len(pending) >= 8:
                if crc16(pending[:6]) != pending[6:8]:
                    pending = pending[1:]  # out of step: look for a frame one byte on
                    continue
                reply = sensor.answer(pending[:8])
                pending = pending[8:]
                if reply is not None:
                    os.write(master, reply)
    finally:
        os.remove(link)


if __name__ == '__main__':
    main()

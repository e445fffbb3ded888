#!/usr/bin/env python3
"""Stand-in for a 3G/4G modem on a serial port, for the generic AT plug-in (018) and its tests.

It opens a pseudo-terminal, prints the path of its serial side on the first line of its output
(and writes it to --link FILE when given), and answers the AT commands of the plug-in from a
state it keeps, so that what is read back is what was written:
- the SIM: PIN (default 1234) with 3 tries, PUK (12345678) with 10, its lock (AT+CPIN, +CLCK,
  +CPWD, +CPINR), its IMSI and ICCID;
- the networks: four operators, one registered (AT+COPS, +CREG, +CGREG, +CSQ);
- the messages of the SIM storage "SM" in PDU and text mode (AT+CMGF, +CMGL, +CMGR, +CMGS,
  +CMGD, +CPMS, +CSCA, +CNMI). A message sent to the modem's own number (+CNUM, default
  +33612345678) arrives back: it is stored and announced by +CMTI, as the network would do;
- the phone book "SM" with 50 places (AT+CPBS, +CPBR, +CPBW, +CSCS);
- the packet-data context (AT+CGDCONT, +CGACT) and the identification (AT+CGMI, +CGMM, +CGMR,
  +CGSN, +CIMI, +CCID).

AT+CSIM gives the SIM's EAP application (the APDUs of 048, DORLATO.SimEap.AuthLibrary: MANAGE
CHANNEL, SELECT of the application, and EAP AUTHENTICATE, CLA 8x INS 88 P2 80, whose data is an
EAP packet and whose answer is the card's EAP packet, then 9000). The application is an EAP-SIM
peer (RFC 4186): identity "1<IMSI>", Start with AT_NONCE_MT, Challenge with AT_MAC, the keys
derived as RFC 4186 section 7 says. In place of the operator's GSM algorithm (A3/A8) it computes,
from its key Ki (16 bytes) and each RAND (16 bytes):
    digest = HMAC-SHA1(Ki, RAND);  SRES = digest[0:4];  Kc = digest[4:12]
Ki is read from --ki HEX, else from the environment variable ATMODEM_KI, else it is
000102030405060708090A0B0C0D0E0F. The EAP-SIM server stand-in computes the same.

No canned answers: each reply is computed from the state. Stops on SIGTERM or when its standard
input closes.
"""

import argparse
import hashlib
import hmac
import os
import re
import select
import signal
import struct
import sys
import time
import tty

DEFAULT_KI = "000102030405060708090A0B0C0D0E0F"
GSM7 = ("@\u00a3$\u00a5\u00e8\u00e9\u00f9\u00ec\u00f2\u00c7\n\u00d8\u00f8\r\u00c5\u00e5\u0394_\u03a6\u0393\u039b\u03a9\u03a0\u03a8\u03a3\u0398\u039e\x1b\u00c6\u00e6\u00df\u00c9"
        " !\"#\u00a4%&'()*+,-./0123456789:;<=>?\u00a1ABCDEFGHIJKLMNOPQRSTUVWXYZ\u00c4\u00d6\u00d1\u00dc\u00a7"
        "\u00bfabcdefghijklmnopqrstuvwxyz\u00e4\u00f6\u00f1\u00fc\u00e0")
CME = {3: "operation not allowed", 4: "operation not supported", 10: "SIM not inserted", 11: "SIM PIN required",
       12: "SIM PUK required", 16: "incorrect password", 21: "invalid index", 22: "not found", 24: "text string too long",
       26: "dial string too long", 30: "no network service", 32: "network not allowed - emergency calls only",
       100: "unknown"}
CMS = {304: "invalid PDU mode parameter", 305: "invalid text mode parameter", 321: "invalid memory index", 322: "memory full",
       500: "unknown error"}
TEXT_STATES = ["REC UNREAD", "REC READ", "STO UNSENT", "STO SENT", "ALL"]


class AtError(Exception):
    def __init__(self, kind, code):
        Exception.__init__(self, kind, code)
        self.kind, self.code = kind, code


def cme(code):
    return AtError("CME", code)


def cms(code):
    return AtError("CMS", code)


def swap_bcd(digits):
    digits = digits + ("F" if len(digits) % 2 else "")
    return "".join(digits[i + 1] + digits[i] for i in range(0, len(digits), 2))


def encode_address(number):
    """A TP address: number of digits, type (145 international, 129 other), swapped BCD."""
    international = number.startswith("+")
    digits = number.lstrip("+")
    return "%02X%02X%s" % (len(digits), 145 if international else 129, swap_bcd(digits))


def decode_address(data, pos):
    """Reads a TP address at pos (hex): returns the number and the position after it."""
    length, kind = int(data[pos:pos + 2], 16), int(data[pos + 2:pos + 4], 16)
    size = (length + 1) // 2 * 2
    digits = swap_bcd(data[pos + 4:pos + 4 + size]).rstrip("F")[:length]
    return ("+" if kind == 145 else "") + digits, pos + 4 + size


def gsm7_pack(text):
    septets = []
    for ch in text:
        septets.append(GSM7.index(ch) if ch in GSM7 else GSM7.index("?"))
    bits, count, out = 0, 0, bytearray()
    for s in septets:
        bits |= s << count
        count += 7
        while count >= 8:
            out.append(bits & 0xFF)
            bits >>= 8
            count -= 8
    if count:
        out.append(bits & 0xFF)
    return len(septets), bytes(out)


def gsm7_unpack(data, count):
    bits = int.from_bytes(data, "little")
    return "".join(GSM7[(bits >> (7 * i)) & 0x7F] for i in range(count))


def scts():
    t = time.gmtime()
    stamp = "%02d%02d%02d%02d%02d%02d" % (t.tm_year % 100, t.tm_mon, t.tm_mday, t.tm_hour, t.tm_min, t.tm_sec)
    return swap_bcd(stamp) + "00"


class EapSimCard:
    """The SIM's EAP application: an EAP-SIM peer (RFC 4186) with the keyed function above."""

    def __init__(self, ki, imsi):
        self.ki, self.identity = ki, ("1" + imsi).encode()
        self.version_list, self.nonce = b"", b""
        self.channels = {0}
        self.pending = b""

    def gsm(self, rand):
        digest = hmac.new(self.ki, rand, hashlib.sha1).digest()
        return digest[0:4], digest[4:12]

    def apdu(self, apdu):
        cla, ins, p1, p2 = apdu[0], apdu[1], apdu[2], apdu[3]
        data = apdu[5:5 + apdu[4]] if len(apdu) > 5 else b""
        channel = (cla & 0x03) if not cla & 0x40 else 4 + (cla & 0x0F)
        if ins == 0x70:  # MANAGE CHANNEL
            if p1 == 0x00:
                number = max(self.channels) + 1
                self.channels.add(number)
                return bytes([number]), 0x9000
            self.channels.discard(p2)
            return b"", 0x9000
        if channel not in self.channels:
            return b"", 0x6881
        if ins == 0xA4:  # SELECT
            return b"", 0x9000
        if ins == 0xC0:  # GET RESPONSE
            answer, self.pending = self.pending, b""
            return answer, 0x9000
        if ins == 0x88 and p2 == 0x80:  # EAP AUTHENTICATE
            return self.eap(data), 0x9000
        return b"", 0x6D00

    def eap(self, packet):
        code, ident = packet[0], packet[1]
        if code != 1:  # Success, Failure: nothing to answer
            return b""
        kind = packet[4]
        if kind == 1:  # Identity
            return self.packet(2, ident, bytes([1]) + self.identity)
        if kind != 18:
            return self.packet(2, ident, bytes([3, 18]))  # Nak: EAP-SIM only
        subtype, attributes = packet[5], self.attributes(packet[8:])
        if subtype == 10:  # Start
            versions = attributes.get(15, b"\0\0")
            self.version_list = versions[2:2 + struct.unpack(">H", versions[:2])[0]]
            self.nonce = os.urandom(16)
            body = self.attribute(7, b"\0\0" + self.nonce) + self.attribute(16, b"\0\1")
            if 10 in attributes or 17 in attributes or 13 in attributes:
                body += self.attribute(14, struct.pack(">H", len(self.identity)) + self.identity)
            return self.packet(2, ident, bytes([18, 10, 0, 0]) + body)
        if subtype == 11:  # Challenge
            rands = attributes.get(1, b"")[2:]
            sres, kcs = b"", b""
            for i in range(0, len(rands), 16):
                s, kc = self.gsm(rands[i:i + 16])
                sres, kcs = sres + s, kcs + kc
            mk = hashlib.sha1(self.identity + kcs + self.nonce + self.version_list + b"\0\1").digest()
            k_aut = prf(mk)[16:32]
            if not self.mac_valid(packet, k_aut, self.nonce):
                return self.packet(2, ident, bytes([18, 14, 0, 0]) + self.attribute(12, b"\0\0"))
            answer = bytearray(self.packet(2, ident, bytes([18, 11, 0, 0]) + self.attribute(11, b"\0\0" + b"\0" * 16)))
            answer[-16:] = hmac.new(k_aut, bytes(answer) + sres, hashlib.sha1).digest()[:16]
            return bytes(answer)
        return self.packet(2, ident, bytes([18, subtype, 0, 0]))

    @staticmethod
    def packet(code, ident, body):
        return bytes([code, ident]) + struct.pack(">H", 4 + len(body)) + body

    @staticmethod
    def attribute(kind, value):
        value = value + b"\0" * (-(len(value) + 2) % 4)
        return bytes([kind, (len(value) + 2) // 4]) + value

    @staticmethod
    def attributes(data):
        found, pos = {}, 0
        while pos + 2 <= len(data) and data[pos + 1]:
            found[data[pos]] = data[pos + 2:pos + 4 * data[pos + 1]]
            pos += 4 * data[pos + 1]
        return found

    @staticmethod
    def mac_valid(packet, k_aut, extra):
        data, pos = bytearray(packet), 8
        while pos + 2 <= len(data) and data[pos + 1]:
            if data[pos] == 11:
                mac = bytes(data[pos + 4:pos + 20])
                data[pos + 4:pos + 20] = b"\0" * 16
                return hmac.compare_digest(mac, hmac.new(k_aut, bytes(data) + extra, hashlib.sha1).digest()[:16])
            pos += 4 * data[pos + 1]
        return False


def sha1_compress(block):
    """The SHA-1 compression function G of FIPS 186-2 on one 64-byte block, from the SHA-1 initial state."""
    h = [0x67452301, 0xEFCDAB89, 0x98BADCFE, 0x10325476, 0xC3D2E1F0]
    w = list(struct.unpack(">16I", block))
    for i in range(16, 80):
        x = w[i - 3] ^ w[i - 8] ^ w[i - 14] ^ w[i - 16]
        w.append(((x << 1) | (x >> 31)) & 0xFFFFFFFF)
    a, b, c, d, e = h
    for i in range(80):
        if i < 20:
            f, k = (b & c) | (~b & d), 0x5A827999
        elif i < 40:
            f, k = b ^ c ^ d, 0x6ED9EBA1
        elif i < 60:
            f, k = (b & c) | (b & d) | (c & d), 0x8F1BBCDC
        else:
            f, k = b ^ c ^ d, 0xCA62C1D6
        a, b, c, d, e = (((a << 5) | (a >> 27)) + f + e + k + w[i]) & 0xFFFFFFFF, a, ((b << 30) | (b >> 2)) & 0xFFFFFFFF, c, d
    return struct.pack(">5I", *[(x + y) & 0xFFFFFFFF for x, y in zip(h, [a, b, c, d, e])])


def prf(mk, length=160):
    """The pseudo-random function of FIPS 186-2 (change notice 1) that RFC 4186 uses for its keys."""
    xkey, out = int.from_bytes(mk, "big"), b""
    while len(out) < length:
        w = sha1_compress(xkey.to_bytes(20, "big") + b"\0" * 44)
        xkey = (1 + xkey + int.from_bytes(w, "big")) % (1 << 160)
        out += w
    return out[:length]


class Modem:
    def __init__(self, args):
        self.pin, self.puk = args.pin, args.puk
        self.pin_tries, self.puk_tries = 3, 10
        self.lock = "SIM PIN" if args.pin_enabled else "READY"
        self.pin_enabled = args.pin_enabled
        self.echo, self.cmee = True, 1
        self.imsi, self.iccid, self.own_number = args.imsi, "8933011234567890123", args.number
        self.operators = [[2, "Home Network", "HOME", "20801", 2], [1, "Second Network", "SECOND", "20810", 2],
                          [1, "Third Network", "THIRD", "20820", 0], [3, "Forbidden Network", "FORBID", "20815", 2]]
        self.cops_mode, self.cops_format = 0, 0
        self.creg, self.cgreg, self.lac, self.cell = 0, 0, "1A2B", "0001C3D4"
        self.signal = 21
        self.cmgf, self.center, self.center_type, self.cnmi_mt = 0, "+33689004000", 145, 0
        self.messages, self.message_ref, self.sms_capacity = {}, 0, 20
        self.book, self.book_size, self.number_length, self.name_length = {}, 50, 40, 18
        self.cscs, self.apn = "IRA", "internet"
        self.card = EapSimCard(bytes.fromhex(args.ki or os.environ.get("ATMODEM_KI") or DEFAULT_KI), self.imsi)
        self.unsolicited = []

    # -- framing ---------------------------------------------------------------------------------

    def execute(self, line):
        """Answers one command line: the reply lines, ending with the final result."""
        if not line.upper().startswith("AT"):
            return []
        body, lines = line[2:], []
        try:
            for command in self.split(body):
                lines += self.command(command)
            lines.append("OK")
        except AtError as e:
            lines.append(self.error(e))
        return lines

    @staticmethod
    def split(body):
        """Splits "+COPS=3,2;+COPS?" at the semicolons outside quotes."""
        parts, current, quoted = [], "", False
        for ch in body:
            if ch == '"':
                quoted = not quoted
            if ch == ";" and not quoted:
                parts.append(current)
                current = ""
            else:
                current += ch
        if current or not parts:
            parts.append(current)
        return [p.strip() for p in parts]

    def error(self, e):
        if self.cmee == 0:
            return "ERROR"
        table = CME if e.kind == "CME" else CMS
        return "+%s ERROR: %s" % (e.kind, e.code if self.cmee == 1 else table.get(e.code, e.code))

    def command(self, command):
        if command == "":
            return []
        if command.upper() in ("E0", "E1"):
            self.echo = command.upper() == "E1"
            return []
        if command.upper() in ("Z", "I"):
            return ["AT modem stand-in"] if command.upper() == "I" else []
        match = re.match(r"^\+(\w+)(=\?|\?|=(.*))?$", command, re.S)
        if not match:
            raise cme(4)
        name, form, value = match.group(1).upper(), match.group(2) or "", match.group(3)
        handler = getattr(self, "at_" + name.lower(), None)
        if handler is None:
            raise cme(4)
        if name not in ("CPIN", "CMEE", "CFUN", "CGMI", "CGMM", "CGMR", "CGSN", "CREG", "CGREG", "CSQ", "CPINR", "CLCK", "WRVEXTPINPUKCNT") and self.lock != "READY":
            raise cme(11 if self.lock == "SIM PIN" else 12)
        return handler("test" if form == "=?" else "read" if form == "?" else "set" if form else "run", self.params(value))

    @staticmethod
    def params(value):
        if value is None:
            return []
        fields, current, quoted = [], "", False
        for ch in value:
            if ch == '"':
                quoted = not quoted
            elif ch == "," and not quoted:
                fields.append(current.strip())
                current = ""
            else:
                current += ch
        return fields + [current.strip()]

    # -- SIM -------------------------------------------------------------------------------------

    def at_cmee(self, form, p):
        if form == "set":
            self.cmee = int(p[0])
        return ["+CMEE: %d" % self.cmee] if form == "read" else ["+CMEE: (0-2)"] if form == "test" else []

    def at_cfun(self, form, p):
        return ["+CFUN: 1"] if form == "read" else []

    def at_cpin(self, form, p):
        if form == "read":
            return ["+CPIN: %s" % self.lock]
        if form != "set" or not p:
            raise cme(3)
        if self.lock == "SIM PIN" and len(p) == 1:
            self.check_pin(p[0])
            self.lock = "READY"
            return []
        if self.lock == "SIM PUK" and len(p) == 2:
            if self.puk_tries == 0:
                raise cme(10)
            if p[0] != self.puk:
                self.puk_tries -= 1
                raise cme(16)
            self.pin, self.pin_tries, self.puk_tries, self.lock = p[1], 3, 10, "READY"
            return []
        raise cme(3)

    def check_pin(self, pin):
        if pin != self.pin:
            self.pin_tries -= 1
            if self.pin_tries == 0:
                self.lock = "SIM PUK"
            raise cme(16)
        self.pin_tries = 3

    def at_cpinr(self, form, p):
        return ["+CPINR: SIM PIN,%d,3" % self.pin_tries, "+CPINR: SIM PUK,%d,10" % self.puk_tries]

    def at_wrvextpinpukcnt(self, form, p):
        # The ZTE modems' tries left: PIN, PIN2, PUK, PUK2.
        return ["+WRVEXTPINPUKCNT: %d,3,%d,10" % (self.pin_tries, self.puk_tries)]

    def at_clck(self, form, p):
        if form != "set" or len(p) < 2 or p[0].upper() != "SC":
            raise cme(4)
        if p[1] == "2":
            return ["+CLCK: %d" % int(self.pin_enabled)]
        if self.lock != "READY":
            raise cme(11)
        self.check_pin(p[2] if len(p) > 2 else "")
        self.pin_enabled = p[1] == "1"
        return []

    def at_cpwd(self, form, p):
        if form != "set" or len(p) != 3 or p[0].upper() != "SC" or not self.pin_enabled:
            raise cme(3)
        self.check_pin(p[1])
        self.pin = p[2]
        return []

    def at_cimi(self, form, p):
        return [self.imsi]

    def at_ccid(self, form, p):
        return ["+CCID: %s" % self.iccid]

    def at_cgmi(self, form, p):
        return ["AT modem stand-in"]

    def at_cgmm(self, form, p):
        return ["ATM-1"]

    def at_cgmr(self, form, p):
        return ["1.0.0"]

    def at_cgsn(self, form, p):
        return ["356938035643809"]

    def at_cnum(self, form, p):
        return ['+CNUM: "","%s",145' % self.own_number]

    def at_csim(self, form, p):
        if form != "set" or len(p) != 2 or int(p[0]) != len(p[1]):
            raise cme(3)
        data, status = self.card.apdu(bytes.fromhex(p[1]))
        answer = data.hex().upper() + "%04X" % status
        return ['+CSIM: %d,"%s"' % (len(answer), answer)]

    # -- networks --------------------------------------------------------------------------------

    def current(self):
        return next((o for o in self.operators if o[0] == 2), None)

    def at_creg(self, form, p, name="CREG"):
        if form == "test":
            return ["+%s: (0,2)" % name]
        if form == "set":
            setattr(self, name.lower(), int(p[0]))
            return []
        n = getattr(self, name.lower())
        stat = 1 if self.current() else 0
        return ['+%s: %d,%d,"%s","%s"' % (name, n, stat, self.lac, self.cell) if n == 2 else "+%s: %d,%d" % (name, n, stat)]

    def at_cgreg(self, form, p):
        return self.at_creg(form, p, "CGREG")

    def at_csq(self, form, p):
        return ["+CSQ: %d,99" % self.signal]

    def at_cops(self, form, p):
        if form == "test":
            entries = ",".join('(%d,"%s","%s","%s",%d)' % tuple(o) for o in self.operators)
            return ["+COPS: %s,,(0-4),(0-2)" % entries]
        if form == "read":
            op = self.current()
            if not op:
                return ["+COPS: %d" % self.cops_mode]
            return ['+COPS: %d,%d,"%s",%d' % (self.cops_mode, self.cops_format, op[1 + self.cops_format], op[4])]
        mode = int(p[0]) if p and p[0] else 0
        if mode == 3:
            self.cops_format = int(p[1])
            return []
        code = p[2] if len(p) > 2 else self.operators[0][3] if mode == 0 else None
        target = next((o for o in self.operators if o[3] == code), None)
        if target is None:
            raise cme(30)
        if target[0] == 3:
            raise cme(32)
        for o in self.operators:
            if o[0] == 2:
                o[0] = 1
        target[0] = 2
        if len(p) > 3 and p[3]:
            target[4] = int(p[3])
        self.cops_mode = mode
        if self.creg:
            self.unsolicited.append("+CREG: 1")
        return []

    def at_wrvextcurrws(self, form, p):
        # The ZTE modems' technology in use, of the current operator's AcT (27.007): 0 GSM,
        # 2 UMTS, 3 EGPRS, 4 HSDPA/HSUPA/HSPA, 5 LTE.
        op = self.current()
        if not op:
            raise cme(30)
        return ["+WRVEXTCURRWS: %d" % {0: 0, 1: 0, 2: 2, 3: 3, 4: 4, 5: 4, 6: 4, 7: 5}.get(op[4], 0)]

    # -- messages --------------------------------------------------------------------------------

    def at_cmgf(self, form, p):
        if form == "set":
            self.cmgf = int(p[0])
        return ["+CMGF: (0,1)"] if form == "test" else ["+CMGF: %d" % self.cmgf] if form == "read" else []

    def at_csca(self, form, p):
        if form == "set":
            self.center = p[0]
            self.center_type = int(p[1]) if len(p) > 1 else 145 if p[0].startswith("+") else 129
        return ['+CSCA: "%s",%d' % (self.center, self.center_type)] if form == "read" else []

    def at_cnmi(self, form, p):
        if form == "set":
            self.cnmi_mt = int(p[1]) if len(p) > 1 and p[1] else 0
        return ["+CNMI: 2,%d,0,0,0" % self.cnmi_mt] if form == "read" else []

    def at_cpms(self, form, p):
        used = len(self.messages)
        if form == "test":
            return ['+CPMS: ("SM"),("SM"),("SM")']
        if form == "read":
            return ['+CPMS: "SM",%d,%d,"SM",%d,%d,"SM",%d,%d' % ((used, self.sms_capacity) * 3)]
        if any(s and s != "SM" for s in p):
            raise cms(500)
        return ["+CPMS: %d,%d,%d,%d,%d,%d" % ((used, self.sms_capacity) * 3)]

    def message_lines(self, index, header):
        message = self.messages[index]
        if self.cmgf == 0:
            tpdu_length = len(message["pdu"]) // 2 - 1 - int(message["pdu"][0:2], 16)
            return ["%s%d,,%d" % (header, message["stat"], tpdu_length), message["pdu"]]
        return ['%s"%s","%s",,"%s"' % (header, TEXT_STATES[message["stat"]], message["number"], message["time"]), message["text"]]

    def at_cmgl(self, form, p):
        if form == "test":
            return ["+CMGL: (0-4)" if self.cmgf == 0 else '+CMGL: ("REC UNREAD","REC READ","STO UNSENT","STO SENT","ALL")']
        wanted = (int(p[0]) if self.cmgf == 0 else TEXT_STATES.index(p[0])) if p else 0
        lines = []
        for index in sorted(self.messages):
            message = self.messages[index]
            if wanted == 4 or message["stat"] == wanted:
                lines += self.message_lines(index, "+CMGL: %d," % index)
                if message["stat"] == 0:
                    message["stat"] = 1
        return lines

    def at_cmgr(self, form, p):
        index = int(p[0])
        if index not in self.messages:
            raise cms(321)
        lines = self.message_lines(index, "+CMGR: ")
        if self.messages[index]["stat"] == 0:
            self.messages[index]["stat"] = 1
        return lines

    def at_cmgd(self, form, p):
        index = int(p[0])
        if index not in self.messages:
            raise cms(321)
        del self.messages[index]
        return []

    def at_cmgs(self, form, p):
        if form != "set" or not p or not p[0]:
            raise cms(304 if self.cmgf == 0 else 305)
        return [("PROMPT", p[0])]

    def send(self, argument, data):
        """The message given after the prompt: sent, and stored as received when it is for us."""
        if self.cmgf == 0:
            number, dcs, udh, udl, ud = self.parse_submit(data)
            text = self.decode_text(dcs, udh, udl, ud)
        else:
            number, text = argument, data
            udl, ud = gsm7_pack(text)
            dcs, udh = 0, False
        if not number.lstrip("+"):
            raise cms(304 if self.cmgf == 0 else 305)
        self.message_ref = (self.message_ref + 1) % 256
        if number.lstrip("+") == self.own_number.lstrip("+"):
            self.receive(number, dcs, udh, udl, ud, text)
        return ["+CMGS: %d" % self.message_ref]

    def parse_submit(self, pdu):
        try:
            pos = 2 + 2 * int(pdu[0:2], 16)
            first = int(pdu[pos:pos + 2], 16)
            number, pos = decode_address(pdu, pos + 4)
            dcs = int(pdu[pos + 2:pos + 4], 16)
            pos += 4
            vpf = (first >> 3) & 3
            pos += {0: 0, 2: 2}.get(vpf, 14)
            udl = int(pdu[pos:pos + 2], 16)
            return number, dcs, bool(first & 0x40), udl, bytes.fromhex(pdu[pos + 2:])
        except (ValueError, IndexError):
            raise cms(304)

    @staticmethod
    def decode_text(dcs, udh, udl, ud):
        header = ud[0] + 1 if udh else 0
        if dcs & 0x0C == 0x08:
            return ud[header:].decode("utf-16-be", "replace")
        return gsm7_unpack(ud, udl)[(header * 8 + 6) // 7:]

    def receive(self, sender, dcs, udh, udl, ud, text):
        free = next((i for i in range(1, self.sms_capacity + 1) if i not in self.messages), None)
        if free is None:
            return
        center = encode_address(self.center)[2:]
        pdu = "%02X%s" % (len(center) // 2, center) + "%02X" % (0x04 | (0x40 if udh else 0)) + encode_address(sender) + \
            "00%02X" % dcs + scts() + "%02X" % udl + ud.hex().upper()
        self.messages[free] = {"stat": 0, "pdu": pdu, "number": sender, "text": text,
                               "time": time.strftime("%y/%m/%d,%H:%M:%S+00", time.gmtime())}
        if self.cnmi_mt:
            self.unsolicited.append('+CMTI: "SM",%d' % free)

    # -- phone book ------------------------------------------------------------------------------

    def at_cscs(self, form, p):
        if form == "set":
            if p[0] not in ("IRA", "GSM", "UCS2"):
                raise cme(4)
            self.cscs = p[0]
        return ['+CSCS: ("IRA","GSM","UCS2")'] if form == "test" else ['+CSCS: "%s"' % self.cscs] if form == "read" else []

    def at_cpbs(self, form, p):
        if form == "set" and p[0] != "SM":
            raise cme(4)
        return ['+CPBS: ("SM")'] if form == "test" else ['+CPBS: "SM",%d,%d' % (len(self.book), self.book_size)] if form == "read" else []

    def at_cpbr(self, form, p):
        if form == "test":
            return ["+CPBR: (1-%d),%d,%d" % (self.book_size, self.number_length, self.name_length)]
        first = int(p[0])
        last = int(p[1]) if len(p) > 1 else first
        if first < 1 or last > self.book_size:
            raise cme(21)
        lines = []
        for index in range(first, last + 1):
            if index in self.book:
                number, kind, name = self.book[index]
                shown = name.encode("utf-16-be").hex().upper() if self.cscs == "UCS2" else name
                lines.append('+CPBR: %d,"%s",%d,"%s"' % (index, number, kind, shown))
        return lines

    def at_cpbw(self, form, p):
        index = int(p[0]) if p and p[0] else next((i for i in range(1, self.book_size + 1) if i not in self.book), 0)
        if index < 1 or index > self.book_size:
            raise cme(21)
        if len(p) < 2:
            self.book.pop(index, None)
            return []
        name = p[3] if len(p) > 3 else ""
        if self.cscs == "UCS2":
            name = bytes.fromhex(name).decode("utf-16-be")
        if len(p[1]) > self.number_length:
            raise cme(26)
        if len(name) > self.name_length:
            raise cme(24)
        self.book[index] = (p[1], int(p[2]) if len(p) > 2 and p[2] else 129, name)
        return []

    # -- packet data -----------------------------------------------------------------------------

    def at_cgdcont(self, form, p):
        if form == "set":
            self.apn = p[2] if len(p) > 2 else ""
        return ['+CGDCONT: 1,"IP","%s","0.0.0.0",0,0' % self.apn] if form == "read" else []

    def at_cgact(self, form, p):
        return ["+CGACT: 1,0"] if form == "read" else []


def serve(modem, master):
    pending, prompt = b"", None
    while True:
        ready, _, _ = select.select([master, sys.stdin], [], [], 0.5)
        if sys.stdin in ready and not os.read(sys.stdin.fileno(), 1024):
            return
        if master not in ready:
            continue
        try:
            pending += os.read(master, 4096)
        except OSError:
            time.sleep(0.05)
            continue
        while True:
            if prompt is not None:
                end = re.search(b"[\x1a\x1b]", pending)
                if not end:
                    break
                data, cancel, pending = pending[:end.start()], pending[end.start():end.start() + 1] == b"\x1b", pending[end.end():]
                lines = []
                if not cancel:
                    try:
                        lines = modem.send(prompt, data.decode("latin-1").strip()) + ["OK"]
                    except AtError as e:
                        lines = [modem.error(e)]
                prompt = None
                write(master, lines, modem)
                continue
            end = re.search(b"[\r\n]", pending)
            if not end:
                break
            line, pending = pending[:end.start()].decode("latin-1").strip(), pending[end.end():]
            if not line:
                continue
            if modem.echo:
                os.write(master, (line + "\r").encode("latin-1"))
            lines = modem.execute(line)
            if lines and isinstance(lines[0], tuple):
                prompt = lines[0][1]
                os.write(master, b"\r\n> ")
                continue
            write(master, lines, modem)


def write(master, lines, modem):
    text = "".join("\r\n%s\r\n" % line for line in lines + modem.unsolicited)
    modem.unsolicited = []
    os.write(master, text.encode("utf-8" if modem.cscs == "UCS2" else "latin-1", "replace"))


def main():
    parser = argparse.ArgumentParser(description="AT modem stand-in on a pseudo-terminal")
    parser.add_argument("--link", help="file to write the path of the serial side to")
    parser.add_argument("--pin", default="1234")
    parser.add_argument("--puk", default="12345678")
    parser.add_argument("--no-pin", dest="pin_enabled", action="store_false", help="the SIM asks for no PIN")
    parser.add_argument("--imsi", default="208011234567890")
    parser.add_argument("--number", default="+33612345678", help="the modem's own number")
    parser.add_argument("--ki", help="the SIM's key Ki, 32 hex digits (else ATMODEM_KI)")
    args = parser.parse_args()

    master, slave = os.openpty()
    tty.setraw(slave)
    path = os.ttyname(slave)
    if args.link:
        with open(args.link, "w") as link:
            link.write(path)
    print(path, flush=True)
    signal.signal(signal.SIGTERM, lambda *a: sys.exit(0))
    serve(Modem(args), master)


if __name__ == "__main__":
    main()

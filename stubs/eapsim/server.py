#!/usr/bin/env python3
"""Stand-in for the hotspot's EAP-SIM authentication server, for the Dashboard's tests on 127.0.0.1.

It reads the RADIUS-format frames that 048's EapServerClient sends over TCP (code, identifier,
length, authenticator, attributes, Message-Authenticator keyed with the shared secret) and runs
EAP-SIM (RFC 4186, full authentication) with the SIM: the EAP request for the SIM goes in the
State attribute of an Access-Challenge, the SIM's answer comes back in EAP-Message.
  Identity -> SIM/Start (version 1) -> SIM/Challenge (two RANDs, AT_MAC) -> the SIM's AT_MAC over
  its SRESs is checked -> Access-Accept with User-Name and the vendor ValidityDate, or Access-Reject.
A request whose Message-Authenticator does not match the secret is answered by an Access-Reject.
The SIM's keyed function (Ki, RAND -> SRES, Kc) is the one of the modem stand-in (stubs/atmodem).
Replies carry the Response Authenticator and the Message-Authenticator (RFC 2865, RFC 3579).

    python3 server.py <secret> <Ki hex> <user name> <validity date>   prints its port, then serves
"""
import hashlib
import hmac
import os
import socketserver
import struct
import sys

SECRET = sys.argv[1].encode("utf-8")
KI = bytes.fromhex(sys.argv[2])
USER_NAME = sys.argv[3].encode("ascii")
VALIDITY = sys.argv[4].encode("ascii")
VENDOR = 12345

ACCESS_ACCEPT, ACCESS_REJECT, ACCESS_CHALLENGE = 2, 3, 11
USER_NAME_TYPE, STATE, VENDOR_SPECIFIC, EAP_MESSAGE, MESSAGE_AUTHENTICATOR = 1, 24, 26, 79, 80
EAP_REQUEST, EAP_RESPONSE, EAP_IDENTITY, EAP_SIM = 1, 2, 1, 18
SIM_START, SIM_CHALLENGE = 10, 11
AT_RAND, AT_NONCE_MT, AT_MAC, AT_IDENTITY, AT_VERSION_LIST, AT_SELECTED_VERSION = 1, 7, 11, 14, 15, 16


def gsm_algorithm(ki, rand):
    """The SIM's keyed function, as the modem stand-in computes it: SRES (4 bytes), Kc (8 bytes)."""
    digest = hmac.new(ki, rand, hashlib.sha1).digest()
    return digest[:4], digest[4:12]


def sha1_compress(block):
    """SHA-1's compression function on one 64-byte block from the standard initial state (FIPS 186-2 G)."""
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
    return struct.pack(">5I", *[(x + y) & 0xFFFFFFFF for x, y in zip(h, (a, b, c, d, e))])


def prf(mk, length):
    """FIPS 186-2 (change notice 1) pseudo-random function of RFC 4186 section 7."""
    xkey, out = int.from_bytes(mk, "big"), b""
    while len(out) < length:
        w = sha1_compress(xkey.to_bytes(20, "big") + bytes(44))
        xkey = (1 + xkey + int.from_bytes(w, "big")) % (1 << 160)
        out += w
    return out[:length]


def attributes(data):
    """EAP-SIM attributes (type, length in 4-byte words) of a packet body."""
    found, offset = {}, 0
    while offset + 4 <= len(data):
        size = data[offset + 1] * 4
        if size == 0:
            break
        found[data[offset]] = data[offset + 2:offset + size]
        offset += size
    return found


def mac(k_aut, packet, extra):
    """AT_MAC value: HMAC-SHA1-128 over the packet whose MAC is zeroed, followed by extra."""
    at = packet.index(bytes([AT_MAC, 5, 0, 0]), 8)
    zeroed = packet[:at + 4] + bytes(16) + packet[at + 20:]
    return hmac.new(k_aut, zeroed + extra, hashlib.sha1).digest()[:16]


def eap_sim(identifier, subtype, body):
    return struct.pack(">BBHBBH", EAP_REQUEST, identifier, 8 + len(body), EAP_SIM, subtype, 0) + body


class Session(socketserver.BaseRequestHandler):
    def frame(self, code, identifier, request_authenticator, attrs):
        body = b"".join(bytes([t, len(v) + 2]) + v for t, v in attrs) + bytes([MESSAGE_AUTHENTICATOR, 18]) + bytes(16)
        packet = bytearray(struct.pack(">BBH", code, identifier, 20 + len(body)) + request_authenticator + body)
        packet[-16:] = hmac.new(SECRET, bytes(packet), hashlib.md5).digest()
        packet[4:20] = hashlib.md5(bytes(packet) + SECRET).digest()
        self.request.sendall(bytes(packet))

    def read(self, count):
        data = b""
        while len(data) < count:
            chunk = self.request.recv(count - len(data))
            if not chunk:
                return None
            data += chunk
        return data

    def handle(self):
        identity = nonce = k_aut = None
        sres = b""
        eap_id = 0
        while True:
            header = self.read(4)
            if not header:
                return
            length = struct.unpack(">H", header[2:4])[0]
            frame = header + self.read(length - 4)
            identifier, authenticator = frame[1], frame[4:20]
            attrs, offset = {}, 20
            while offset + 2 <= len(frame):
                attrs[frame[offset]] = (offset, frame[offset + 2:offset + frame[offset + 1]])
                offset += frame[offset + 1]
            signature = attrs.get(MESSAGE_AUTHENTICATOR)
            if signature is None or EAP_MESSAGE not in attrs:
                return self.frame(ACCESS_REJECT, identifier, authenticator, [])
            unsigned = frame[:signature[0] + 2] + bytes(16) + frame[signature[0] + 18:]
            if not hmac.compare_digest(hmac.new(SECRET, unsigned, hashlib.md5).digest(), signature[1]):
                return self.frame(ACCESS_REJECT, identifier, authenticator, [])

            eap = attrs[EAP_MESSAGE][1]
            eap_id += 1
            if eap[0] == EAP_RESPONSE and eap[4] == EAP_IDENTITY:
                identity = eap[5:]
                request = eap_sim(eap_id, SIM_START, bytes([AT_VERSION_LIST, 2, 0, 2, 0, 1, 0, 0]))
            elif eap[0] == EAP_RESPONSE and eap[4] == EAP_SIM and eap[5] == SIM_START and identity is not None:
                found = attributes(eap[8:])
                nonce = found[AT_NONCE_MT][2:18]
                if AT_IDENTITY in found:
                    size = struct.unpack(">H", found[AT_IDENTITY][:2])[0]
                    identity = found[AT_IDENTITY][2:2 + size]
                rands = [os.urandom(16) for _ in range(2)]
                keys = [gsm_algorithm(KI, rand) for rand in rands]
                sres = b"".join(s for s, _ in keys)
                mk = hashlib.sha1(identity + b"".join(k for _, k in keys) + nonce + b"\x00\x01" + found[AT_SELECTED_VERSION][:2]).digest()
                k_aut = prf(mk, 32)[16:32]
                request = eap_sim(eap_id, SIM_CHALLENGE, bytes([AT_RAND, 9, 0, 0]) + b"".join(rands) + bytes([AT_MAC, 5, 0, 0]) + bytes(16))
                request = request[:-16] + mac(k_aut, request, nonce)
            elif eap[0] == EAP_RESPONSE and eap[4] == EAP_SIM and eap[5] == SIM_CHALLENGE and k_aut is not None:
                answer = attributes(eap[8:]).get(AT_MAC, b"")[2:18]
                if hmac.compare_digest(answer, mac(k_aut, eap, sres)):
                    vendor = struct.pack(">I", VENDOR) + bytes([1, len(VALIDITY) + 2]) + VALIDITY
                    return self.frame(ACCESS_ACCEPT, identifier, authenticator, [(USER_NAME_TYPE, USER_NAME), (VENDOR_SPECIFIC, vendor)])
                return self.frame(ACCESS_REJECT, identifier, authenticator, [])
            else:
                return self.frame(ACCESS_REJECT, identifier, authenticator, [])
            self.frame(ACCESS_CHALLENGE, identifier, authenticator, [(STATE, request)])


socketserver.ThreadingTCPServer.allow_reuse_address = True
server = socketserver.ThreadingTCPServer(("127.0.0.1", 0), Session)
print(server.server_address[1], flush=True)
server.serve_forever()

#!/usr/bin/env python3
"""Stand-in for the "WebTrotter" router's XML-over-HTTP API, which the Galvorio plug-in (022) drives.

A small HTTP server (Python standard library only) bound to 127.0.0.2 port 80 by default, the
address the plug-in finds through the adapter gateway, on plain http as the plug-in uses it. It
serves the GET and POST paths of 022's WebUris from the state it keeps: session and verification
token, login, SIM PIN, dial state, mobile-data switch, networks and registration, SMS boxes,
traffic counters. Every answer is HTTP 200 with an XML body: <response>...</response>, "OK" for
a command carried out, or <error><code>...</code><message/></error>.

    python3 stubs/webtrotter/webtrotter.py [--host 127.0.0.2] [--port 80]

It prints "ready" once it listens. GET /stub/expire-token makes the router forget its token, as a
restarted router does (for a test of the token renewal).
"""
import argparse
import base64
import hashlib
import secrets
import sys
import threading
import time
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

TOKEN_HEADER = "__RequestVerificationToken"
USER, PASSWORD = "admin", "admin"
OWN_NUMBER = "+33600000001"
SCA = "+33609001390"
# The plug-in compares the SIM states with hidden strings, which its accessor gives back as their
# numbers; the router answers with those numbers: ready, PIN needed, PUK needed, PIN check off.
SIM_READY, SIM_PIN, SIM_PUK, PIN_CHECK_OFF = "1767621562", "1767621708", "1767621702", "1767621720"
PIN_CHECK_ON = "1"
CONNECTED, DISCONNECTED = 901, 902
# The networks in range: (Numeric, FullName, ShortName, Rat, State: 0 unknown 1 available 2 current 3 forbidden)
NETWORKS = [("20801", "Home Network", "Home", "2", 1), ("20810", "Partner Network", "Partner", "2", 1),
            ("20820", "Forbidden Network", "Forbidden", "0", 3)]
# Error codes of the API.
E_TOKEN, E_SESSION, E_LOGIN, E_UNSUPPORTED = 125001, 125002, 100003, 100002
E_WRONG_PIN, E_WRONG_PUK, E_SIM_LOCKED = 103002, 103003, 103004
E_BAD_CREDENTIALS, E_NOT_FOUND, E_NOT_ALLOWED = 108006, 100004, 100005


class Router:
    def __init__(self, pin, puk):
        self.lock = threading.Lock()
        self.session = None
        self.token = secrets.token_hex(16)
        self.logged_in = False
        self.pin, self.puk = pin, puk
        self.sim_state = SIM_PIN
        self.pin_check = PIN_CHECK_ON
        self.pin_times, self.puk_times = 3, 10
        self.data_switch = 1
        self.status = DISCONNECTED
        self.connected_at = None
        self.session_up = self.session_down = 0
        self.total_up = self.total_down = 0
        self.total_time = 0
        self.connection = {"RoamAutoConnectEnable": 0, "AutoReconnect": 0, "RoamAutoReconnctEnable": 0,
                           "ReconnectInterval": 0, "MaxIdelTime": 600, "ConnectMode": 1, "MTU": 1500}
        self.profiles = [{"Index": 1, "IsValid": 1, "Name": "Default", "ApnIsStatic": 1, "ApnName": "internet",
                          "AuthMode": 0, "ReadOnly": 1}]
        self.current_profile = 1
        self.registered = None
        self.network_mode, self.network_band = 0, ""
        self.wifi_enable = 1
        self.boxes = {1: [], 2: []}  # inbox, outbox
        self.next_index = 40000

    # --- session, token and login -------------------------------------------------------------

    def new_token(self):
        self.token = secrets.token_hex(16)
        return self.token

    def check(self, method, path, cookie, token):
        """The error code of a request the router refuses, or None."""
        if path in ("/api/webserver/SesTokInfo", "/api/webserver/token"):
            return None
        if self.session is None or ("SessionID=" + self.session) not in (cookie or ""):
            return E_SESSION
        if method == "POST" and token != self.token:
            return E_TOKEN
        login_free = ("/api/user/login", "/api/user/logout")
        needs_login = (method == "POST" and path not in login_free) or path in ("/api/device/information",
                                                                                 "/api/dialup/profiles")
        if needs_login and not self.logged_in:
            return E_LOGIN
        return None

    def login(self, body, token):
        user = text(body, "Username")
        sent = base64.b64decode(text(body, "Password") or "").decode("ascii")
        if text(body, "PasswordType") == "4":
            inner = base64.b64encode(sha256(PASSWORD).encode("ascii")).decode("ascii")
            expected = sha256(USER + inner + token)
        else:
            expected = PASSWORD
        if user != USER or sent != expected:
            return E_BAD_CREDENTIALS
        self.logged_in = True

    # --- connection ---------------------------------------------------------------------------

    def can_connect(self):
        return self.sim_state == SIM_READY and self.data_switch == 1 and self.registered is not None

    def dial(self, action):
        if action == 1:
            if not self.can_connect():
                return E_NOT_ALLOWED
            if self.status != CONNECTED:
                self.status, self.connected_at = CONNECTED, time.time()
                self.session_up = self.session_down = 0
        else:
            self.hang_up()

    def hang_up(self):
        if self.status == CONNECTED:
            self.total_time += int(time.time() - self.connected_at)
        self.status, self.connected_at = DISCONNECTED, None

    def count(self, received, sent):
        """Bytes through the router while the mobile connection is up."""
        if self.status == CONNECTED:
            self.session_up += received
            self.session_down += sent
            self.total_up += received
            self.total_down += sent

    # --- SIM ----------------------------------------------------------------------------------

    def operate_pin(self, body):
        kind = int(text(body, "OperateType") or 0)
        current, new, puk = text(body, "CurrentPin"), text(body, "NewPin"), text(body, "PukCode")
        if kind == 4:
            if self.sim_state != SIM_PUK:
                return E_NOT_ALLOWED
            if puk != self.puk:
                self.puk_times -= 1
                return E_WRONG_PUK if self.puk_times > 0 else E_SIM_LOCKED
            self.pin, self.pin_times, self.puk_times, self.sim_state = new, 3, 10, SIM_READY
            self.register_home()
            return None
        if self.sim_state == SIM_PUK:
            return E_SIM_LOCKED
        if current != self.pin:
            self.pin_times -= 1
            if self.pin_times == 0:
                self.sim_state = SIM_PUK
            return E_WRONG_PIN
        self.pin_times = 3
        if kind == 0:
            if self.sim_state == SIM_PIN:
                self.sim_state = SIM_READY
                self.register_home()
        elif kind == 1:
            self.pin_check = PIN_CHECK_ON
        elif kind == 2:
            self.pin_check = PIN_CHECK_OFF
        elif kind == 3:
            self.pin = new

    # --- networks -----------------------------------------------------------------------------

    def register_home(self):
        self.registered = NETWORKS[0]

    def register(self, body):
        if self.sim_state != SIM_READY:
            return E_NOT_ALLOWED
        if text(body, "Mode") == "0":
            self.register_home()
            return None
        plmn = text(body, "Plmn")
        for network in NETWORKS:
            if network[0] == plmn:
                if network[4] == 3:
                    return E_NOT_ALLOWED
                self.hang_up()
                self.registered = network
                return None
        return E_NOT_FOUND

    # --- SMS ----------------------------------------------------------------------------------

    def store(self, box, phone, content, date):
        self.next_index += 1
        self.boxes[box].append({"Smstat": 0 if box == 1 else 3, "Index": self.next_index, "Phone": phone,
                                "Content": content, "Date": date, "Sca": SCA, "SaveType": 4, "Priority": 0,
                                "SmsType": 1})

    def send(self, phones, content, date):
        if self.sim_state != SIM_READY or self.registered is None:
            return E_NOT_ALLOWED
        for phone in phones:
            self.store(2, phone, content, date)
            # A message to the router's own number comes back into its inbox.
            if phone == OWN_NUMBER:
                self.store(1, OWN_NUMBER, content, date)

    def delete(self, index):
        for box in self.boxes.values():
            for message in box:
                if message["Index"] == index:
                    box.remove(message)
                    return None
        return E_NOT_FOUND

    def counts(self):
        inbox, outbox = self.boxes[1], self.boxes[2]
        return {"LocalUnread": sum(1 for m in inbox if m["Smstat"] == 0), "LocalInbox": len(inbox),
                "LocalOutbox": len(outbox), "LocalDraft": 0, "LocalDeleted": 0, "SimUnread": 0, "SimInbox": 0,
                "SimOutbox": 0, "SimDraft": 0, "LocalMax": 500, "SimMax": 0, "LocalUsed": len(inbox) + len(outbox),
                "SimUsed": 0, "NewMsg": 0}

    # --- answers ------------------------------------------------------------------------------

    def get(self, path):
        if path == "/api/webserver/token":
            return {"Token": self.token}
        if path == "/api/webserver/SesTokInfo":
            self.session = secrets.token_hex(16)
            return {"Cookie": "SessionID=" + self.session, "Token": self.new_token()}
        if path == "/api/monitoring/status":
            network = self.registered
            return {"ConnectionStatus": self.status, "SignalStrength": 80 if network else 0,
                    "SignalIcon": 4 if network else 0, "CurrentNetworkType": "WCDMA" if network else "",
                    "CurrentNetworkTypeEx": "", "BatteryStatus": 0, "BatteryLevel": 3, "BatteryPercent": 80,
                    "WanIPAddress": "10.64.64.64" if self.status == CONNECTED else "", "WanIPv6Address": "",
                    "SimStatus": 1 if self.sim_state == SIM_READY else 0, "WifiStatus": self.wifi_enable}
        if path == "/api/pin/status":
            return {"SimState": self.sim_state, "PinOptState": self.pin_check, "SimPinTimes": self.pin_times,
                    "SimPukTimes": self.puk_times}
        if path == "/api/device/information":
            return {"Iccid": "89330000000000000001", "Imei": "350000000000001", "Imsi": "208010000000001",
                    "Msisdn": OWN_NUMBER, "DeviceName": "WebTrotter", "SerialNumer": "WT0001",
                    "HardwareVersion": "WT-HW-1", "SoftwareVersion": "WT-SW-1"}
        if path == "/api/user/state-login":
            return {"State": 0 if self.logged_in else -1, "PasswordType": 4}
        if path == "/api/dialup/connection":
            return dict(self.connection)
        if path == "/api/dialup/mobile-dataswitch":
            return {"DataSwitch": self.data_switch}
        if path == "/api/monitoring/traffic-statistics":
            now = int(time.time() - self.connected_at) if self.connected_at else 0
            return {"CurrentConnectTime": now, "CurrentUpload": self.session_up, "CurrentDownload": self.session_down,
                    "CurrentDownloadRate": 0, "CurrentUploadRate": 0, "TotalUpload": self.total_up,
                    "TotalDownload": self.total_down, "TotalConnectTime": self.total_time + now}
        if path == "/api/wlan/basic-settings":
            return {"WifiEnable": self.wifi_enable, "WifiRestart": 0}
        if path == "/api/dialup/profiles":
            return {"CurrentProfile": self.current_profile, "Profiles": [("Profile", p) for p in self.profiles]}
        if path == "/api/net/current-plmn":
            network = self.registered
            if network is None:
                return {"State": 0, "FullName": "", "ShortName": "", "Numeric": "", "Rat": ""}
            return {"State": 1, "FullName": network[1], "ShortName": network[2], "Numeric": network[0],
                    "Rat": network[3]}
        if path == "/api/net/csps_state":
            state = 1 if self.registered else (2 if self.sim_state == SIM_READY else 0)
            return {"csstate": state, "psstate": state}
        if path == "/api/net/plmn-list":
            if self.sim_state != SIM_READY:
                return E_NOT_ALLOWED
            networks = []
            for index, (numeric, full, short, rat, state) in enumerate(NETWORKS):
                if self.registered and self.registered[0] == numeric:
                    state = 2
                networks.append(("Network", {"Index": index, "State": state, "FullName": full, "ShortName": short,
                                             "Numeric": numeric, "Rat": rat}))
            return {"Networks": networks}
        if path == "/api/net/network":
            return {"NetworkMode": self.network_mode, "NetworkBand": self.network_band}
        if path == "/api/sms/config":
            return {"SaveMode": 0, "Validity": "10752", "Sca": SCA, "UseSReport": 0, "SendType": 0}
        if path == "/api/sms/sms-count":
            return self.counts()
        return E_UNSUPPORTED

    def post(self, path, body, token):
        if path == "/api/user/login":
            return self.login(body, token)
        if path == "/api/user/logout":
            self.logged_in = False
        elif path == "/api/pin/operate":
            return self.operate_pin(body)
        elif path == "/api/dialup/dial":
            return self.dial(int(text(body, "Action") or 0))
        elif path == "/api/dialup/mobile-dataswitch":
            self.data_switch = int(text(body, "DataSwitch") or 0)
            if self.data_switch == 0:
                self.hang_up()
        elif path == "/api/dialup/connection":
            for name in self.connection:
                if text(body, name) is not None:
                    self.connection[name] = int(text(body, name))
        elif path == "/api/dialup/profiles":
            return self.operate_profiles(body)
        elif path == "/api/net/register":
            return self.register(body)
        elif path == "/api/net/network":
            self.network_mode, self.network_band = int(text(body, "NetworkMode") or 0), text(body, "NetworkBand") or ""
        elif path == "/api/wlan/basic-settings":
            self.wifi_enable = int(text(body, "WifiEnable") or 0)
        elif path == "/api/sms/sms-list":
            index, count = int(text(body, "PageIndex") or 1), int(text(body, "ReadCount") or 20)
            box = self.boxes.get(int(text(body, "BoxType") or 1), [])
            first = max(index - 1, 0) * count
            page = box[first:first + count]
            return {"Count": len(page), "Messages": [("Message", m) for m in page]}
        elif path == "/api/sms/send-sms":
            phones = [p.text or "" for p in body.iter("Phone")]
            return self.send(phones, text(body, "Content") or "", text(body, "Date") or "")
        elif path == "/api/sms/send-sms-pdu":
            try:
                phone, content = decode_submit_pdu(text(body, "PDU") or "")
            except (ValueError, IndexError):
                return E_NOT_ALLOWED
            return self.send([phone], content, text(body, "Date") or "")
        elif path == "/api/sms/delete-sms":
            return self.delete(int(text(body, "Index") or -1))
        else:
            return E_UNSUPPORTED

    def operate_profiles(self, body):
        profile = body.find("Profile")
        modify = int(text(body, "Modify") or 0)
        if modify in (1, 2) and profile is not None:
            values = {child.tag: child.text for child in profile}
            index = int(values.get("Index") or 0)
            existing = [p for p in self.profiles if p["Index"] == index]
            if modify == 1 and not existing:
                self.profiles.append(values)
            elif existing:
                existing[0].update(values)
        default = int(text(body, "SetDefault") or 0)
        if default:
            if not any(int(p["Index"]) == default for p in self.profiles):
                return E_NOT_FOUND
            self.current_profile = default


def text(element, name):
    child = element.find(name) if element is not None else None
    return None if child is None else (child.text or "")


def sha256(value):
    return hashlib.sha256(value.encode("ascii")).hexdigest()


def to_xml(values):
    parts = []
    for name, value in values.items() if isinstance(values, dict) else values:
        if isinstance(value, (list, dict)):
            parts.append("<%s>%s</%s>" % (name, to_xml(value), name))
        else:
            parts.append("<%s>%s</%s>" % (name, escape("" if value is None else str(value)), name))
    return "".join(parts)


GSM7 = ("@£$¥èéùìòÇ\nØø\rÅåΔ_ΦΓΛΩΠΨΣΘΞ\x1bÆæßÉ !\"#¤%&'()*+,-./0123456789:;<=>?"
        "¡ABCDEFGHIJKLMNOPQRSTUVWXYZÄÖÑÜ§¿abcdefghijklmnopqrstuvwxyzäöñüà")


def decode_submit_pdu(pdu):
    """The destination number and the text of an SMS-SUBMIT PDU (GSM 03.40)."""
    data = bytes.fromhex(pdu)
    pos = 1 + data[0]  # service centre address
    first = data[pos]
    pos += 2  # first octet, message reference
    digits, kind = data[pos], data[pos + 1]
    raw = data[pos + 2:pos + 2 + (digits + 1) // 2]
    number = "".join("%d%d" % (b & 0x0F, b >> 4) for b in raw)[:digits]
    if kind & 0x70 == 0x10:
        number = "+" + number
    pos += 2 + (digits + 1) // 2
    dcs = data[pos + 1]
    pos += 2
    vp_format = (first >> 3) & 0x03
    pos += {0: 0, 2: 1}.get(vp_format, 7)
    length = data[pos]
    user_data = data[pos + 1:]
    skip = 0
    if first & 0x40:  # user data header
        header = user_data[0] + 1
        skip = header
    if dcs & 0x0C == 0x08:
        return number, user_data[skip:].decode("utf-16-be")
    septets, bits, value = [], 0, 0
    for byte in user_data:
        value |= byte << bits
        bits += 8
        while bits >= 7:
            septets.append(value & 0x7F)
            value >>= 7
            bits -= 7
    fill = (skip * 8 + 6) // 7 if skip else 0
    return number, "".join(GSM7[s] for s in septets[fill:length])


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_GET(self):
        path = self.path.split("?")[0]
        if path == "/stub/expire-token":
            with self.server.router.lock:
                self.server.router.new_token()
            return self.answer(b"OK", None, "text/plain")
        if path == "/html/home.html":
            return self.answer(b"<html><body>WebTrotter</body></html>", None, "text/html")
        self.handle_api("GET", path, None, 0)

    def do_POST(self):
        length = int(self.headers.get("Content-Length") or 0)
        raw = self.rfile.read(length)
        try:
            body = ET.fromstring(raw) if raw.strip() else None
        except ET.ParseError:
            body = None
        self.handle_api("POST", self.path.split("?")[0], body, len(raw))

    def handle_api(self, method, path, body, received):
        router = self.server.router
        set_cookie = None
        with router.lock:
            token = self.headers.get(TOKEN_HEADER)
            result = router.check(method, path, self.headers.get("Cookie"), token)
            if result is None:
                result = router.get(path) if method == "GET" else router.post(path, body, token)
                if method == "POST" and not isinstance(result, int):
                    router.new_token()  # a token serves once
            if path == "/api/webserver/SesTokInfo":
                set_cookie = "SessionID=%s; path=/" % router.session
            if isinstance(result, int):
                xml = "<error><code>%d</code><message></message></error>" % result
            elif result is None:
                xml = "<response>OK</response>"
            else:
                xml = "<response>%s</response>" % to_xml(result)
            payload = ('<?xml version="1.0" encoding="UTF-8"?>' + xml).encode("utf-8")
            router.count(received, len(payload))
            current = router.token
        self.answer(payload, current, "text/xml", set_cookie)

    def answer(self, payload, token, content_type, set_cookie=None):
        self.send_response(200)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(payload)))
        if token:
            self.send_header(TOKEN_HEADER, token)
        if set_cookie:
            self.send_header("Set-Cookie", set_cookie)
        self.end_headers()
        self.wfile.write(payload)

    def log_message(self, *args):
        pass


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--host", default="127.0.0.2")
    parser.add_argument("--port", type=int, default=80)
    parser.add_argument("--pin", default="1234")
    parser.add_argument("--puk", default="12345678")
    args = parser.parse_args()
    ThreadingHTTPServer.allow_reuse_address = True
    server = ThreadingHTTPServer((args.host, args.port), Handler)
    server.router = Router(args.pin, args.puk)
    print("ready", flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    sys.exit(main())

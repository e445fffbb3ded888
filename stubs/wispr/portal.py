#!/usr/bin/env python3
"""Stand-in for a hotspot's captive portal (WISPr 1.0), for the Dashboard's tests on 127.0.0.1.

Until a login, any page (the probe URL) answers with the portal's page, which carries the WISPr
Redirect XML: LoginURL, MessageType 100, ResponseCode 0. A POST to /login with the form fields
UserName and Password answers an authentication reply (MessageType 120): ResponseCode 50 with the
LogoffURL when they are the ones given on the command line, else ResponseCode 100 with a
ReplyMessage. Once logged in, pages answer normally (no WISPr XML). /logoff ends the session
(MessageType 130, ResponseCode 150; 255 when no one is logged in). A third argument makes the
portal answer each POST that many seconds late.

    python3 portal.py <user> <password> [<delay>]      prints the port it listens on, then serves
"""
import sys
import time
import urllib.parse
from http.server import BaseHTTPRequestHandler, HTTPServer

USER, PASSWORD = sys.argv[1], sys.argv[2]
DELAY = float(sys.argv[3]) if len(sys.argv) > 3 else 0
session = {"user": None}


def wispr(body):
    return ('<html><head><title>Hotspot</title></head><body><!--<?xml version="1.0" encoding="UTF-8"?>\n'
            '<WISPAccessGatewayParam xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance">%s'
            '</WISPAccessGatewayParam>--></body></html>' % body)


class Portal(BaseHTTPRequestHandler):
    def base(self):
        return "http://%s:%d" % self.server.server_address[:2]

    def answer(self, text):
        data = text.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        if self.path.startswith("/logoff"):
            code = 150 if session["user"] else 255
            session["user"] = None
            self.answer(wispr("<LogoffReply><MessageType>130</MessageType><ResponseCode>%d</ResponseCode></LogoffReply>" % code))
        elif session["user"]:
            self.answer("<html><body>Welcome, %s.</body></html>" % session["user"])
        else:
            self.answer(wispr("<Redirect><AccessProcedure>1.0</AccessProcedure><LocationName>stand-in</LocationName>"
                              "<LoginURL>%s/login</LoginURL><AbortLoginURL>%s/abort</AbortLoginURL>"
                              "<MessageType>100</MessageType><ResponseCode>0</ResponseCode></Redirect>" % (self.base(), self.base())))

    def do_POST(self):
        time.sleep(DELAY)
        length = int(self.headers.get("Content-Length", 0))
        form = urllib.parse.parse_qs(self.rfile.read(length).decode("utf-8"))
        if self.path.startswith("/login") and form.get("UserName") == [USER] and form.get("Password") == [PASSWORD]:
            session["user"] = USER
            self.answer(wispr("<AuthenticationReply><MessageType>120</MessageType><ResponseCode>50</ResponseCode>"
                              "<LogoffURL>%s/logoff</LogoffURL></AuthenticationReply>" % self.base()))
        else:
            self.answer(wispr("<AuthenticationReply><MessageType>120</MessageType><ResponseCode>100</ResponseCode>"
                              "<ReplyMessage>Invalid user name or password</ReplyMessage></AuthenticationReply>"))

    def log_message(self, *args):
        pass


server = HTTPServer(("127.0.0.1", 0), Portal)
print(server.server_address[1], flush=True)
server.serve_forever()

#!/usr/bin/env python3
"""Stand-in for the hosted Exchange server's web front end, for running the wizard where no
Exchange server can be had. It is not Exchange: it serves Autodiscover and the Outlook Web Access
forms login over HTTPS on 127.0.0.1, checking each request against the accounts in accounts.txt.

Usage: server.py PORT RUN_DIR  (RUN_DIR holds localhost.crt and localhost.key)
Each request is logged on standard error."""
import base64
import binascii
import http.server
import os
import re
import secrets
import ssl
import sys
import urllib.parse
from xml.sax.saxutils import escape

AUTODISCOVER_RESPONSE = """<?xml version="1.0" encoding="utf-8"?>
<Autodiscover xmlns="http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006">
  <Response xmlns="http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a">
    <User><DisplayName>{address}</DisplayName><AutoDiscoverSMTPAddress>{address}</AutoDiscoverSMTPAddress></User>
    <Account>
      <AccountType>email</AccountType>
      <Action>settings</Action>
      <Protocol><Type>EXPR</Type><Server>{server}</Server><SSL>On</SSL><AuthPackage>Basic</AuthPackage></Protocol>
    </Account>
  </Response>
</Autodiscover>
"""


def load_accounts(path):
    accounts = {}
    with open(path, encoding="utf-8") as lines:
        for line in lines:
            line = line.strip()
            if line and not line.startswith("#"):
                address, password = line.split(None, 1)
                accounts[address.lower()] = password
    return accounts


class Handler(http.server.BaseHTTPRequestHandler):
    accounts = {}
    sessions = set()

    def is_account(self, user, password):
        # A DOMAIN\user name counts by its user part.
        user = user.split("\\")[-1].lower()
        return user in self.accounts and self.accounts[user] == password

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        path = urllib.parse.urlsplit(self.path).path.lower()
        if path == "/autodiscover/autodiscover.xml":
            self.autodiscover(body)
        elif path == "/owa/auth/owaauth.dll":
            self.owa_login(body)
        else:
            self.answer(404, "text/plain", "Not found")

    def do_GET(self):
        path = urllib.parse.urlsplit(self.path).path.lower()
        if path == "/owa/auth/logon.aspx":
            self.answer(200, "text/html", "<html><body>Outlook Web Access: sign in</body></html>")
        elif path in ("/owa", "/owa/"):
            if self.session() in self.sessions:
                self.answer(200, "text/html", "<html><body>Outlook Web Access: inbox</body></html>")
            else:
                self.redirect("/owa/auth/logon.aspx")
        else:
            self.answer(404, "text/plain", "Not found")

    def autodiscover(self, body):
        user, password = self.basic_credentials()
        if user is None or not self.is_account(user, password):
            self.send_response(401)
            self.send_header("WWW-Authenticate", 'Basic realm="autodiscover"')
            self.send_header("Content-Length", "0")
            self.end_headers()
            return
        asked = re.search(rb"<EMailAddress>(.*?)</EMailAddress>", body)
        address = asked.group(1).decode("utf-8") if asked else escape(user)
        server = (self.headers.get("Host") or "localhost").split(":")[0]
        self.answer(200, "text/xml; charset=utf-8", AUTODISCOVER_RESPONSE.format(address=address, server=escape(server)))

    def owa_login(self, body):
        form = urllib.parse.parse_qs(body.decode("utf-8"), keep_blank_values=True)
        field = lambda name: form.get(name, [""])[0]
        if self.is_account(field("username"), field("password")):
            token = secrets.token_hex(16)
            self.sessions.add(token)
            self.redirect(field("destination") or "/owa/", "sessionid=%s; path=/; secure" % token)
        else:
            self.redirect("/owa/auth/logon.aspx?reason=2")

    def basic_credentials(self):
        header = self.headers.get("Authorization") or ""
        if not header.lower().startswith("basic "):
            return None, None
        try:
            user, _, password = base64.b64decode(header[6:].strip()).decode("utf-8").partition(":")
        except (binascii.Error, UnicodeDecodeError):
            return None, None
        return user, password

    def session(self):
        cookies = self.headers.get("Cookie") or ""
        found = re.search(r"(?:^|;\s*)sessionid=([0-9a-f]+)", cookies)
        return found.group(1) if found else None

    def redirect(self, location, cookie=None):
        self.send_response(302)
        self.send_header("Location", location)
        if cookie:
            self.send_header("Set-Cookie", cookie)
        self.send_header("Content-Length", "0")
        self.end_headers()

    def answer(self, status, content_type, text):
        data = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def main():
    port, run = int(sys.argv[1]), sys.argv[2]
    Handler.accounts = load_accounts(os.path.join(os.path.dirname(os.path.abspath(__file__)), "accounts.txt"))
    server = http.server.ThreadingHTTPServer(("127.0.0.1", port), Handler)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(os.path.join(run, "localhost.crt"), os.path.join(run, "localhost.key"))
    server.socket = context.wrap_socket(server.socket, server_side=True)
    server.serve_forever()


if __name__ == "__main__":
    main()

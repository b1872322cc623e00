#!/usr/bin/env python3
"""Stand-in for the GalnoTra web service, RSService.php (SOAP, rpc/encoded, namespace
urn:RSService), on 127.0.0.1:8080 or the port given as argument.

Answers come from the data folder RSService/ beside this file and from the request:
users.txt (one "email password" a line), scan.xml (the scan that GetScanResults returns) and
updates/, the update files that a GET of /updates/<name> downloads (404 for a missing one).
Each mail it "sends" is written as a file into out/outbox/, and each item added to a pack is
appended as "email itemid" to out/packs.txt. A mail that cannot be written counts as not sent.
"""
import os, sys, time
import xml.etree.ElementTree as ET
from http.server import HTTPServer, BaseHTTPRequestHandler
from xml.sax.saxutils import escape

HERE = os.path.dirname(os.path.abspath(__file__))
DATA = os.path.join(HERE, "RSService")
OUT = os.path.join(HERE, "out")


def users():
    with open(os.path.join(DATA, "users.txt")) as f:
        return dict(line.split() for line in f if line.strip())


def scan():
    with open(os.path.join(DATA, "scan.xml")) as f:
        return f.read()


def send_mail(to, subject, body):
    folder = os.path.join(OUT, "outbox")
    try:
        os.makedirs(folder, exist_ok=True)
        name = os.path.join(folder, "%d-%s.txt" % (time.time_ns(), to))
        with open(name, "w") as f:
            f.write("To: %s\nSubject: %s\n\n%s\n" % (to, subject, body))
        return True
    except OSError:
        return False


def register_forgotpassword(email):
    password = users().get(email)
    if password is None:
        return "2"
    return "1" if send_mail(email, "Your GalnoTra password", "Your password is " + password) else "0"


def RecommendGalnoTra2008(sender, to, comments, user, password):
    return 1 if send_mail(to, sender + " recommends GalnoTra", comments) else 0


def register_login(email, password):
    return "1" if users().get(email) == password else "0"


def GetScanResults():
    return scan()


def AddToPack(email, password, itemid):
    items = [el.get("itemid") for el in ET.fromstring(scan()).iter() if el.get("itemid")]
    if register_login(email, password) != "1" or itemid not in items:
        return 0
    os.makedirs(OUT, exist_ok=True)
    with open(os.path.join(OUT, "packs.txt"), "a") as f:
        f.write("%s %s\n" % (email, itemid))
    return 1


METHODS = {f.__name__: f for f in (register_forgotpassword, RecommendGalnoTra2008,
                                    register_login, GetScanResults, AddToPack)}


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        request = ET.fromstring(self.rfile.read(int(self.headers["Content-Length"])))
        call = request.find("{http://schemas.xmlsoap.org/soap/envelope/}Body")[0]
        name = call.tag.split("}")[-1]
        result = METHODS[name](*[arg.text or "" for arg in call])
        kind = "int" if isinstance(result, int) else "string"
        body = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope'
                ' xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"'
                ' xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"'
                ' xmlns:xsd="http://www.w3.org/2001/XMLSchema"><soap:Body>'
                '<ns:%sResponse xmlns:ns="urn:RSService"><return xsi:type="xsd:%s">%s</return>'
                '</ns:%sResponse></soap:Body></soap:Envelope>'
                % (name, kind, escape(str(result)), name)).encode("utf-8")
        self.reply(body, "text/xml; charset=utf-8")

    def do_GET(self):
        name = os.path.join(DATA, "updates", os.path.basename(self.path))
        if not self.path.startswith("/updates/") or not os.path.isfile(name):
            return self.send_error(404)
        with open(name, "rb") as f:
            self.reply(f.read(), "application/octet-stream")

    def reply(self, body, kind):
        self.send_response(200)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8080), Handler).serve_forever()

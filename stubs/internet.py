#!/usr/bin/env python3
"""Stand-in for the internet hosts the program calls (the connection check, the update server and the
reciters' servers): a local HTTP proxy on 127.0.0.1 that serves files from a folder laid out as
<folder>/<host>/<path>. GET and HEAD answer 200 with a file's bytes, 200 for an existing folder, 404 for
anything else. For https it answers CONNECT and speaks TLS with a self-signed certificate for
*.mp3quran.net and updates.example, made with openssl at start and written to <cert.pem> once the proxy
listens.

Usage: internet.py <port> <folder> <cert.pem>"""
import os
import ssl
import subprocess
import sys
import tempfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, urlsplit


class Proxy(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_GET(self):
        url = urlsplit(self.path)
        host = url.hostname or self.headers.get("Host", "").split(":")[0]
        path = os.path.join(self.server.folder, host, unquote(url.path).lstrip("/"))
        if os.path.isfile(path):
            with open(path, "rb") as f:
                body = f.read()
            self.send_response(200)
        else:
            body = b""
            self.send_response(200 if host and os.path.isdir(path) else 404)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)

    do_HEAD = do_GET

    def do_CONNECT(self):
        self.send_response(200, "Connection established")
        self.end_headers()
        self.wfile.flush()
        self.close_connection = True
        tls = self.server.tls.wrap_socket(self.connection, server_side=True)
        Proxy(tls, self.client_address, self.server)


def main(port, folder, cert):
    keys = tempfile.mkdtemp()
    subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "2",
                    "-subj", "/CN=*.mp3quran.net", "-addext", "subjectAltName=DNS:*.mp3quran.net,DNS:updates.example",
                    "-keyout", keys + "/key.pem", "-out", keys + "/cert.pem"], check=True, capture_output=True)
    server = ThreadingHTTPServer(("127.0.0.1", int(port)), Proxy)
    server.folder = folder
    server.tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    server.tls.load_cert_chain(keys + "/cert.pem", keys + "/key.pem")
    os.replace(keys + "/cert.pem", cert)
    server.serve_forever()


if __name__ == "__main__":
    main(*sys.argv[1:])

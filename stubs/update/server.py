#!/usr/bin/env python3
"""Stand-in for the maker's update server (not part of VocaBoek).

Serves one file, the installer, at /_Update/ftp/Check Update.exe, on 127.0.0.1:PORT,
answering HEAD and GET with Last-Modified and Content-Length. frm_Update reaches it
as a proxy: start the program with http_proxy=http://127.0.0.1:PORT.

    python3 stubs/update/server.py PORT "path/to/Check Update.exe"
"""
import email.utils
import os
import sys
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

PATH = "/_Update/ftp/Check Update.exe"
PORT, FILE = int(sys.argv[1]), sys.argv[2]


class Handler(BaseHTTPRequestHandler):
    def answer(self, with_body):
        # as a proxy the request line holds the whole address
        if urllib.parse.unquote(urllib.parse.urlsplit(self.path).path) != PATH:
            self.send_error(404)
            return
        with open(FILE, "rb") as f:
            data = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "application/octet-stream")
        self.send_header("Content-Length", str(len(data)))
        self.send_header("Last-Modified", email.utils.formatdate(os.path.getmtime(FILE), usegmt=True))
        self.end_headers()
        if with_body:
            self.wfile.write(data)

    def do_HEAD(self):
        self.answer(False)

    def do_GET(self):
        self.answer(True)


ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()

#!/usr/bin/env python3
"""Stand-in for the ELRIVIK web site (update check, help index, published watch lists, message service).

Serves the files under stubs/www/ on 127.0.0.1 only, and answers the message service's POST to
ELRIVIK/Report.php from the posted user name and password (users.xml beside this file).
Usage: webserver.py PORT
"""
import http.server
import os
import sys
import urllib.parse
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape

HERE = os.path.dirname(os.path.abspath(__file__))


def report(body):
    """The reply to one report request: the user's title and message, or a refusal."""
    try:
        form = ET.fromstring(body).find('instance')
        user, password = form.findtext('UserName', ''), form.findtext('Password', '')
    except ET.ParseError:
        return '<reply><Error>Bad request</Error></reply>'
    for known in ET.parse(os.path.join(HERE, 'users.xml')).getroot():
        if known.get('name') == user and known.get('password') == password:
            return '<reply><Title>%s</Title><Message>%s</Message></reply>' % (
                escape(known.findtext('Title', '')), escape(known.findtext('Message', '')))
    return '<reply><Error>Unknown user or wrong password</Error></reply>'


class Handler(http.server.SimpleHTTPRequestHandler):
    def __init__(self, *args, **kwargs):
        super().__init__(*args, directory=os.path.join(HERE, 'www'), **kwargs)

    def translate_path(self, path):
        return super().translate_path(urllib.parse.unquote(path).replace('\\', '/'))

    def do_POST(self):
        if self.translate_path(self.path) != self.translate_path('/ELRIVIK/Report.php'):
            self.send_error(404)
            return
        body = self.rfile.read(int(self.headers.get('Content-Length', 0)))
        data = report(body).encode('utf-8')
        self.send_response(200)
        self.send_header('Content-Type', 'text/xml; charset=utf-8')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == '__main__':
    http.server.ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()

#!/usr/bin/env python3
"""Stand-in for the software update server that FTSGUI's "Check for Updates" asks (SoftwareUpdateChecker), reached
as the program's HTTP proxy: http_proxy=http://127.0.0.1:PORT, so the address the program names is not changed.

The check asks .../check_updates.cfm?ItemID=<item> and reads the XML elements VersionNumber, DownloadLink and
ChangeLog; "What's New?" and "Update" then download the two files those name. The server offers the releases in
its folder: a release is an installer <item>_<version>.exe with its change log <item>_<version>.txt. The check
answers with the highest version found for the item and links to its two files on the host that was asked; any
other path is served from the folder by its file name, with its length (the download shows its progress).

Usage: update_server.py FOLDER [PORT]    prints "listening on PORT" once it serves (PORT 0 or none: a free one).
"""
import http.server
import os
import re
import sys
import urllib.parse


def releases(folder, item):
    found = []
    for name in os.listdir(folder):
        m = re.fullmatch(re.escape(item) + r'_(\d+(?:\.\d+)*)\.exe', name)
        if m and os.path.isfile(os.path.join(folder, '%s_%s.txt' % (item, m.group(1)))):
            found.append(tuple(int(p) for p in m.group(1).split('.')))
    return found


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)  # through a proxy the request names the whole address
        host = url.netloc or self.headers.get('Host', '')
        if url.path.endswith('/check_updates.cfm'):
            item = urllib.parse.parse_qs(url.query).get('ItemID', [''])[0]
            found = releases(self.server.folder, item)
            if not found:
                return self.send_error(404, 'no release of ' + item)
            name = '%s_%s' % (item, '.'.join(map(str, max(found))))
            body = ('<?xml version="1.0"?>\n<Software><Item>%s</Item><VersionNumber>%s</VersionNumber>'
                    '<DownloadLink>http://%s/downloads/%s.exe</DownloadLink><ChangeLog>http://%s/downloads/%s.txt</ChangeLog>'
                    '</Software>\n' % (item, name[len(item) + 1:], host, name, host, name))
            return self.reply(body.encode(), 'text/xml')
        path = os.path.join(self.server.folder, os.path.basename(url.path))
        if not os.path.isfile(path):
            return self.send_error(404)
        with open(path, 'rb') as f:
            self.reply(f.read(), 'application/octet-stream')

    def reply(self, body, kind):
        self.send_response(200)
        self.send_header('Content-Type', kind)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


if __name__ == '__main__':
    server = http.server.ThreadingHTTPServer(('127.0.0.1', int(sys.argv[2]) if len(sys.argv) > 2 else 0), Handler)
    server.folder = sys.argv[1]
    print('listening on', server.server_address[1], flush=True)
    server.serve_forever()

#!/usr/bin/env python3
"""Evernote service stand-in: sign-in, accounts, notebooks, tags and notes on this machine.

The real service can't be had here. This one listens on 127.0.0.1 as an HTTP proxy: the plug-in's
requests reach it through the environment variable http_proxy, https ones tunnelled with CONNECT,
and it ends TLS itself with stubs/evernote-cert.pem (valid for www.evernote.com, app.yinxiang.com
and localhost). It serves one account, kept in memory while it runs, and prints one line for each
call it serves. Signatures are not checked and nobody types a password: a sign-in page signs the
account in at once.

The EDAM calls use the wire format of the client stand-in (stubs/EvernoteSdk/EvernoteSdk.cs): a
POST of <Call Method="..."><Args>...</Args></Call>, answered with <Reply> holding the result or an
<Error>. The two change together.

    python3 stubs/evernote_service.py [--port 18080] [--user NAME] [--upload-limit BYTES]
                                      [--calls-per-hour N]
"""
import argparse
import base64
import hashlib
import http.server
import os
import re
import secrets
import ssl
import threading
import time
import uuid
import xml.etree.ElementTree as ET
from urllib.parse import parse_qs, quote, unquote, urlsplit
from xml.sax.saxutils import escape, quoteattr

HERE = os.path.dirname(os.path.abspath(__file__))
NOTESTORE_PATH = '/shard/s1/notestore'


class EdamError(Exception):
    def __init__(self, kind, code=None, parameter='', duration=0):
        super().__init__(kind, code, parameter)
        self.kind, self.code, self.parameter, self.duration = kind, code, parameter, duration


def new_guid():
    return str(uuid.uuid4())


def now_ms():
    return int(time.time() * 1000)


def to_xml(tag, value):
    """value: text, bool, number, or a list of (tag, value) pairs."""
    if isinstance(value, list):
        inner = ''.join(to_xml(t, v) for t, v in value)
    elif isinstance(value, bool):
        inner = 'true' if value else 'false'
    else:
        inner = escape(str(value))
    return '<%s>%s</%s>' % (tag, inner, tag)


def text(elem, name, default=''):
    child = elem.find(name)
    return default if child is None or child.text is None else child.text


class Account:
    def __init__(self, user, upload_limit, calls_per_hour):
        self.user, self.upload_limit, self.calls_per_hour = user, upload_limit, calls_per_hour
        self.lock = threading.Lock()
        self.request_tokens = {}
        self.auth_tokens = set()
        self.calls = {}
        self.uploaded = 0
        self.notebooks = [{'guid': new_guid(), 'name': user + "'s notebook", 'default': True}]
        self.tags = []
        self.notes = []

    # --- OAuth 1.0 -------------------------------------------------------------------------
    def request_token(self, callback):
        token, secret = secrets.token_hex(8), secrets.token_hex(8)
        self.request_tokens[token] = {'secret': secret, 'callback': callback, 'verifier': None}
        return 'oauth_token=%s&oauth_token_secret=%s&oauth_callback_confirmed=true' % (token, secret)

    def sign_in(self, token):
        entry = self.request_tokens.get(token)
        if entry is None:
            return None
        entry['verifier'] = secrets.token_hex(8)
        sep = '&' if '?' in entry['callback'] else '?'
        return '%s%soauth_token=%s&oauth_verifier=%s' % (entry['callback'], sep, token, entry['verifier'])

    def access_token(self, token, verifier, host):
        entry = self.request_tokens.get(token)
        if entry is None or entry['verifier'] is None or entry['verifier'] != verifier:
            return None
        del self.request_tokens[token]
        auth = 'S=s1:U=1:E=%x:H=%s' % (now_ms() + 365 * 86400000, secrets.token_hex(16))
        self.auth_tokens.add(auth)
        return 'oauth_token=%s&oauth_token_secret=&edam_shard=s1&edam_userId=1&edam_noteStoreUrl=%s' % (
            quote(auth, safe=''), quote('https://%s%s' % (host, NOTESTORE_PATH), safe=''))

    # --- EDAM ------------------------------------------------------------------------------
    def check_token(self, token):
        if token not in self.auth_tokens:
            raise EdamError('EDAMUserException', 'AUTH_EXPIRED', 'authenticationToken')
        if self.calls_per_hour is not None:
            now = int(time.time())
            key = (token, now // 3600)
            self.calls[key] = self.calls.get(key, 0) + 1
            if self.calls[key] > self.calls_per_hour:
                raise EdamError('EDAMSystemException', 'RATE_LIMIT_REACHED', '', 3600 - now % 3600)

    def call(self, method, args, host):
        """Returns the result's XML; raises EdamError."""
        if method == 'getBootstrapInfo':
            return self.bootstrap(args[0])
        self.check_token(args[0])
        if method == 'getUser':
            return to_xml('User', [('Username', self.user), ('Accounting', [('UploadLimit', self.upload_limit)])])
        if method == 'getNoteStoreUrl':
            return to_xml('string', 'https://%s%s' % (host, NOTESTORE_PATH))
        if method == 'getSyncState':
            return to_xml('SyncState', [('Uploaded', self.uploaded)])
        if method == 'listNotebooks':
            return to_xml('Notebooks', [('Notebook', self.notebook_xml(n)) for n in self.notebooks])
        if method == 'listTags':
            return to_xml('Tags', [('Tag', self.tag_xml(t)) for t in self.tags])
        if method == 'findNotesMetadata':
            return self.find_notes(args[2], args[3], args[4])
        if method == 'createNotebook':
            notebook = self.create_named(self.notebooks, text(args[1], 'Name'), 'Notebook.name', default=False)
            return to_xml('Notebook', self.notebook_xml(notebook))
        if method == 'createTag':
            return to_xml('Tag', self.tag_xml(self.create_named(self.tags, text(args[1], 'Name'), 'Tag.name')))
        if method == 'createNote':
            return self.create_note(args[1])
        raise EdamError('EDAMUserException', 'UNKNOWN', method)

    @staticmethod
    def bootstrap(locale):
        profiles = [('Evernote International', 'www.evernote.com')]
        if locale == 'zh_CN':
            profiles.insert(0, ('Yinxiang Biji', 'app.yinxiang.com'))
        return to_xml('BootstrapInfo', [('Profiles', [
            ('BootstrapProfile', [('Name', name), ('Settings', [('ServiceHost', host)])]) for name, host in profiles])])

    @staticmethod
    def notebook_xml(n):
        return [('Guid', n['guid']), ('Name', n['name']), ('DefaultNotebook', n['default'])]

    @staticmethod
    def tag_xml(t):
        return [('Guid', t['guid']), ('Name', t['name'])]

    @staticmethod
    def create_named(items, name, parameter, **fields):
        if any(i['name'].lower() == name.lower() for i in items):
            raise EdamError('EDAMUserException', 'DATA_CONFLICT', parameter)
        item = dict(guid=new_guid(), name=name, **fields)
        items.append(item)
        return item

    def find_notes(self, offset, max_notes, spec):
        def included(name):
            return spec is not None and text(spec, 'Include' + name) == 'true'
        page = []
        for note in self.notes[offset:offset + max_notes]:
            fields = [('Guid', note['guid'])]
            if included('Title'):
                fields.append(('Title', note['title']))
            if included('Created'):
                fields.append(('Created', note['created']))
            if included('Updated'):
                fields.append(('Updated', note['updated']))
            if included('NotebookGuid'):
                fields.append(('NotebookGuid', note['notebook']))
            if included('TagGuids') and note['tags']:
                fields.append(('TagGuids', [('string', g) for g in note['tags']]))
            page.append(('NoteMetadata', fields))
        return to_xml('NotesMetadataList', [('TotalNotes', len(self.notes)), ('Notes', page)])

    def create_note(self, note):
        notebook = text(note, 'NotebookGuid') or next(n['guid'] for n in self.notebooks if n['default'])
        if not any(n['guid'] == notebook for n in self.notebooks):
            raise EdamError('EDAMNotFoundException', parameter='Note.notebookGuid')
        tags = [g.text or '' for g in note.findall('TagGuids/string')]
        if not all(any(t['guid'] == g for t in self.tags) for g in tags):
            raise EdamError('EDAMNotFoundException', parameter='Note.tagGuids')
        hashes, size = set(), 0
        for resource in note.findall('Resources/Resource'):
            if not text(resource, 'Mime'):
                raise EdamError('EDAMUserException', 'DATA_REQUIRED', 'Resource.mime')
            body = base64.b64decode(text(resource, 'Data/Body'))
            digest = hashlib.md5(body).digest()
            if base64.b64decode(text(resource, 'Data/BodyHash')) != digest:
                raise EdamError('EDAMUserException', 'ENML_VALIDATION', 'Resource.data.bodyHash')
            hashes.add(digest.hex())
            size += len(body)
        content = text(note, 'Content')
        if any(h.lower() not in hashes for h in re.findall(r'<en-media[^>]*\bhash="([^"]*)"', content)):
            raise EdamError('EDAMUserException', 'ENML_VALIDATION', 'Note.content')
        size += len(content.encode('utf-8'))
        if self.uploaded + size > self.upload_limit:
            raise EdamError('EDAMUserException', 'QUOTA_REACHED', 'Accounting.uploadLimit')
        self.uploaded += size
        stamp = now_ms()
        stored = {'guid': new_guid(), 'title': text(note, 'Title'), 'notebook': notebook, 'tags': tags,
                  'created': stamp, 'updated': stamp}
        self.notes.append(stored)
        return to_xml('Note', [('Guid', stored['guid']), ('Title', stored['title']), ('Created', stamp),
                               ('Updated', stamp), ('NotebookGuid', notebook),
                               ('TagGuids', [('string', g) for g in tags])])


def parse_args(call):
    values = []
    args = call.find('Args')
    for arg in (args if args is not None else []):
        if arg.tag == 'string':
            values.append(arg.text or '')
        elif arg.tag == 'int':
            values.append(int(arg.text))
        else:
            values.append(arg)
    return values


def short(value):
    if isinstance(value, str):
        return repr(value if len(value) <= 24 else value[:21] + '...')
    if isinstance(value, int):
        return str(value)
    name = text(value, 'Name') or text(value, 'Title')
    return value.tag + ('(%r)' % name if name else '')


class Handler(http.server.BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'
    account = None
    tls = None

    def log_message(self, format, *args):
        pass

    def report(self, line):
        print(line, flush=True)

    def do_CONNECT(self):
        self.send_response(200, 'Connection established')
        self.end_headers()
        self.close_connection = True
        try:
            Handler(self.tls.wrap_socket(self.connection, server_side=True), self.client_address, self.server)
        except (ssl.SSLError, OSError) as e:
            self.report('CONNECT %s: %s' % (self.path, e))

    def do_GET(self):
        self.route('GET')

    def do_POST(self):
        self.route('POST')

    def answer(self, status, body=b'', content_type='text/plain; charset=utf-8', headers=()):
        if isinstance(body, str):
            body = body.encode('utf-8')
        self.send_response(status)
        self.send_header('Content-Type', content_type)
        self.send_header('Content-Length', str(len(body)))
        for name, value in headers:
            self.send_header(name, value)
        self.end_headers()
        self.wfile.write(body)

    def route(self, verb):
        url = urlsplit(self.path)
        host = url.hostname or self.headers.get('Host', 'localhost').split(':')[0]
        body = self.rfile.read(int(self.headers.get('Content-Length') or 0))
        with self.account.lock:
            if verb == 'POST' and url.path == '/oauth':
                self.oauth(host)
            elif verb == 'GET' and url.path == '/OAuth.action':
                token = parse_qs(url.query).get('oauth_token', [''])[0]
                location = self.account.sign_in(token)
                self.report('OAuth.action %s -> %s' % (token, 'signed in' if location else 'unknown token'))
                if location:
                    self.answer(302, 'Signed in.', headers=[('Location', location),
                                                            ('Set-Cookie', 'session=%s; path=/' % secrets.token_hex(8))])
                else:
                    self.answer(400, 'Unknown request token.')
            elif verb == 'POST' and url.path in ('/edam/user', NOTESTORE_PATH):
                self.edam(body, host)
            else:
                self.answer(404, 'Not found.')

    def oauth(self, host):
        params = {k: unquote(v) for k, v in re.findall(r'(\w+)="([^"]*)"', self.headers.get('Authorization', ''))}
        if 'oauth_verifier' not in params:
            self.report('oauth request token, callback %s' % params.get('oauth_callback'))
            self.answer(200, self.account.request_token(params.get('oauth_callback', '')))
            return
        reply = self.account.access_token(params.get('oauth_token'), params['oauth_verifier'], host)
        self.report('oauth access token -> %s' % ('issued' if reply else 'refused'))
        if reply:
            self.answer(200, reply)
        else:
            self.answer(401, 'Invalid verifier.')

    def edam(self, body, host):
        call = ET.fromstring(body)
        method, args = call.get('Method'), parse_args(call)
        try:
            result = self.account.call(method, args, host)
            outcome = 'ok'
        except EdamError as e:
            code = ' ErrorCode=%s' % quoteattr(e.code) if e.code else ''
            result = '<Error Type=%s%s RateLimitDuration="%d" Parameter=%s/>' % (
                quoteattr(e.kind), code, e.duration, quoteattr(e.parameter))
            outcome = ' '.join(filter(None, (e.kind, e.code, e.parameter)))
        self.report('%s(%s) -> %s' % (method, ', '.join(short(a) for a in args), outcome))
        self.answer(200, '<?xml version="1.0" encoding="utf-8"?><Reply>%s</Reply>' % result,
                    'application/xml; charset=utf-8')


def main():
    parser = argparse.ArgumentParser(description='Evernote service stand-in (an HTTP proxy on 127.0.0.1).')
    parser.add_argument('--port', type=int, default=18080)
    parser.add_argument('--user', default='scanuser')
    parser.add_argument('--upload-limit', type=int, default=60 * 1024 * 1024, help='monthly upload limit in bytes')
    parser.add_argument('--calls-per-hour', type=int, default=None, help='calls allowed per auth token per hour')
    options = parser.parse_args()
    Handler.account = Account(options.user, options.upload_limit, options.calls_per_hour)
    Handler.tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    Handler.tls.load_cert_chain(os.path.join(HERE, 'evernote-cert.pem'), os.path.join(HERE, 'evernote-key.pem'))
    server = http.server.ThreadingHTTPServer(('127.0.0.1', options.port), Handler)
    server.daemon_threads = True
    print('Evernote service stand-in on 127.0.0.1:%d, account %s' % (options.port, options.user), flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()

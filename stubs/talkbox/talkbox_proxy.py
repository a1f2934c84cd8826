#!/usr/bin/python3
"""Stand-in for the two web services that Artemis.TalkBox calls, which can't be had here.

A plain HTTP proxy on loopback: TalkBox's web requests reach it through the http_proxy setting,
so its URLs stay as they are. It answers
  - the translation API (path .../translate, parameters q, from, to): JSON whose trans_result
    holds a "dst" for the text q, in ASCII with \\u escapes, which TalkBox's GB2312 reader
    and JSON parser read back whole. There is no translation engine here: dst is q marked with
    the target language, "[to] q";
  - the speech API (path .../translate_tts, parameters q, tl): a real WAV of q made by Debian's
    espeak-ng in voice tl (the default voice when espeak-ng has none of that name).
Any other request gets 404.
Usage: talkbox_proxy.py PORT
"""
import json
import subprocess
import sys
import tempfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit


def speak(text, voice):
    with tempfile.NamedTemporaryFile(suffix=".wav") as wav:
        for args in (["-v", voice], []):
            if subprocess.run(["espeak-ng"] + args + ["-w", wav.name, "--", text],
                              capture_output=True).returncode == 0:
                return open(wav.name, "rb").read()
    raise RuntimeError("espeak-ng failed")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        text = query.get("q", "")
        if url.path.endswith("/translate_tts"):
            body, kind = speak(text, query.get("tl") or "en"), "audio/wav"
        elif url.path.endswith("/translate"):
            answer = {"from": query.get("from", "auto"), "to": query.get("to", "auto"),
                      "trans_result": [{"src": text, "dst": "[%s] %s" % (query.get("to", "auto"), text)}]}
            body, kind = json.dumps(answer).encode("ascii"), "application/json"
        else:
            self.send_error(404)
            return
        self.send_response(200)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()

#!/usr/bin/env python3
"""Stand-in for the campaign server's sign-in service, for trying and testing Evvavex.Core here.

Not the real server: it knows only the two calls the library makes, answers from the accounts and
access codes in campaign_server.json beside it, and listens on 127.0.0.1 only.
  POST plugin/login/                {email, password, type}
  POST plugin/validate/access_code/ {campaign_uid, access_code, member_id, pseudo_name}
Usage: python3 campaign_server.py [port]   (default 18470, the port of ApiBase in src/App.config)
"""
import json
import os
import secrets
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "campaign_server.json")) as f:
    DATA = json.load(f)

USER_FIELDS = ("first_name", "last_name", "username", "email", "employee_id", "member_id",
               "pseudo_name", "contacts_limit", "outlook_sync_limit")


def login(body):
    for account in DATA["accounts"]:
        if account["email"] == body.get("email") and account["password"] == body.get("password"):
            user = {k: account[k] for k in USER_FIELDS}
            user.update(token=secrets.token_hex(16), success=True)
            return {"user_info": user}
    return {"user_info": {"success": False}}


def validate_access_code(body):
    codes = DATA["access_codes"].get(body.get("campaign_uid"), [])
    member = any(a["member_id"] == body.get("member_id") for a in DATA["accounts"])
    if body.get("access_code") in codes and member:
        return {"success": True, "message": "Access code accepted", "campaign_uid": body["campaign_uid"]}
    return {"success": False, "message": "Invalid access code"}


ROUTES = {"plugin/login/": login, "plugin/validate/access_code/": validate_access_code}


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        route = ROUTES.get(self.path.lstrip("/"))
        if route is None:
            return self.send_error(404)
        try:
            body = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))) or b"{}")
        except ValueError:
            return self.send_error(400, "body is not JSON")
        reply = json.dumps(route(body)).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)

    def do_GET(self):
        self.send_error(404)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18470
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("campaign server stand-in on http://127.0.0.1:%d/" % port, flush=True)
    server.serve_forever()

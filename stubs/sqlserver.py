#!/usr/bin/env python3
"""Stand-in for SQL Server, for running and testing the service where no SQL Server can be had.
It loads the T-SQL files given (the schema first, then any data; batches split by GO) into an
in-memory SQLite database, listens on 127.0.0.1:1433 and answers the TDS requests that
System.Data.SqlClient sends by running their statements on SQLite.
Usage: python3 stubs/sqlserver.py schema.sql [data.sql ...]"""
import datetime, re, socket, sqlite3, struct, sys, threading

COLLATION = bytes.fromhex('0904d00034')
db = sqlite3.connect(':memory:', check_same_thread=False)
lock = threading.Lock()
procedures = {}


def bvarchar(text):
    return bytes([len(text)]) + text.encode('utf-16-le')


def done(status=0, count=0):
    return struct.pack('<BHHQ', 0xFD, status, 0, count)


PRELOGIN = bytes([0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 10, 0, 0, 0, 0, 0, 2])
LOGINACK = b'\x01\x74\x00\x00\x04' + bvarchar('sqlserver.py') + b'\x0a\x00\x00\x00'
LOGIN = b'\xe3\x08\x00\x07\x05' + COLLATION + b'\x00\xad' + struct.pack('<H', len(LOGINACK)) + LOGINACK + done()


def plp(value):
    if value is None:
        return b'\xff' * 8
    data = str(value).encode('utf-16-le')
    return struct.pack('<Q', len(data)) + (struct.pack('<I', len(data)) + data if data else b'') + b'\0\0\0\0'


def execute(sql, params):
    """SQL Server's names are case-insensitive: parameters are matched in lower case."""
    sql = re.sub(r'@(\w+)', lambda m: '@' + m.group(1).lower(), sql)
    with lock:
        cursor = db.execute(sql, {name.lstrip('@').lower(): value for name, value in params})
        if not cursor.description:
            return done(0x10, max(cursor.rowcount, 0))
        rows = cursor.fetchall()
    columns = b''.join(struct.pack('<IH', 0, 1) + b'\xe7\xff\xff' + COLLATION + bvarchar(d[0]) for d in cursor.description)
    return (b'\x81' + struct.pack('<H', len(cursor.description)) + columns
            + b''.join(b'\xd1' + b''.join(plp(v) for v in row) for row in rows) + done(0x10, len(rows)))


def rpc(body, pos):
    length, = struct.unpack_from('<H', body, pos)
    if length == 0xFFFF:
        name = struct.unpack_from('<H', body, pos + 2)[0]  # 10: sp_executesql
        pos += 6
    else:
        name = body[pos + 2:pos + 2 + 2 * length].decode('utf-16-le').lower()
        pos += 4 + 2 * length
    params = []
    while pos < len(body):
        length = body[pos]
        pname = body[pos + 1:pos + 1 + 2 * length].decode('utf-16-le')
        pos += 2 + 2 * length
        kind = body[pos]
        if kind == 0xE7:  # NVARCHAR: max length, collation, length, UTF-16LE
            size, = struct.unpack_from('<H', body, pos + 8)
            pos += 10
            value = None if size == 0xFFFF else body[pos:pos + size].decode('utf-16-le')
        elif kind == 0x6F:  # DATETIME: days since 1900, 1/300 seconds since midnight
            size = body[pos + 2]
            pos += 3
            value = None
            if size:
                days, ticks = struct.unpack_from('<iI', body, pos)
                value = (datetime.datetime(1900, 1, 1) + datetime.timedelta(days, ticks / 300)).isoformat(' ')
        else:
            raise ValueError('parameter type 0x%02X is not supported' % kind)
        pos += size % 0xFFFF
        params.append((pname, value))
    if name == 10:
        return execute(params[0][1], params[2:])
    return execute(procedures[name], params)


def error(message):
    body = struct.pack('<iBB', 50000, 1, 16) + struct.pack('<H', len(message)) + message.encode('utf-16-le')
    body += bvarchar('sqlserver.py') + bvarchar('') + struct.pack('<i', 1)
    return b'\xaa' + struct.pack('<H', len(body)) + body + done(2)


def receive(conn, size):
    data = b''
    while len(data) < size:
        chunk = conn.recv(size - len(data))
        if not chunk:
            raise EOFError
        data += chunk
    return data


def serve(conn):
    with conn:
        try:
            while True:
                body = b''
                status = 0
                while not status & 1:
                    kind, status, length = struct.unpack('>BBH4x', receive(conn, 8))
                    body += receive(conn, length - 8)
                try:
                    if kind == 0x12:
                        answer = PRELOGIN
                    elif kind == 0x10:
                        answer = LOGIN
                    elif kind == 0x01:
                        answer = execute(body[struct.unpack_from('<I', body)[0]:].decode('utf-16-le'), [])
                    else:
                        answer = rpc(body, struct.unpack_from('<I', body)[0])
                except Exception as e:
                    answer = error(str(e))
                for i in range(0, len(answer), 4088):
                    chunk = answer[i:i + 4088]
                    conn.sendall(struct.pack('>BBH4x', 4, i + 4088 >= len(answer), len(chunk) + 8) + chunk)
        except (EOFError, OSError):
            pass


for path in sys.argv[1:]:
    with open(path, encoding='utf-8-sig') as f:
        for batch in re.split(r'^\s*GO\s*$', f.read(), flags=re.M | re.I):
            batch = re.sub(r'\(max\)', '', batch, flags=re.I)
            procedure = re.match(r'\s*CREATE\s+PROC(?:EDURE)?\s+\[?(\w+)\]?.*?\bAS\b(.*)', batch, re.S | re.I)
            if procedure:
                procedures[procedure.group(1).lower()] = procedure.group(2)
            else:
                db.executescript(batch)
server = socket.create_server(('127.0.0.1', 1433))
print('SQL Server stand-in listening on 127.0.0.1:1433', flush=True)
while True:
    threading.Thread(target=serve, args=(server.accept()[0],), daemon=True).start()

# SFTP server for the SyncTool console tests, on top of Debian's python3-asyncssh: 127.0.0.1, a free port (printed
# on the first line), one user with a password, files under a root folder.
# Usage: python3 sftp-server.py ROOT USER PASSWORD
import asyncio, sys
import asyncssh

root, user, password = sys.argv[1:4]

class Server(asyncssh.SSHServer):
    def begin_auth(self, username):
        return True

    def password_auth_supported(self):
        return True

    def validate_password(self, username, pw):
        return (username, pw) == (user, password)

async def main():
    server = await asyncssh.listen('127.0.0.1', 0, server_host_keys=[asyncssh.generate_private_key('ssh-ed25519')],
                                   server_factory=Server, sftp_factory=lambda chan: asyncssh.SFTPServer(chan, chroot=root))
    print(server.sockets[0].getsockname()[1], flush=True)
    await asyncio.Future()

asyncio.run(main())

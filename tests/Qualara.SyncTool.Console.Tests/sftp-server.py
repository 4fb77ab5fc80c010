# SFTP server for the SyncTool console tests, on top of Debian's python3-asyncssh: on 127.0.0.1:PORT, one user with
# a password, the files under ROOT. Prints "listening" when it listens (a port a killed server left in TIME_WAIT is
# taken again).
# Usage: python3 sftp-server.py ROOT USER PASSWORD PORT
import asyncio, sys
import asyncssh

root, user, password, port = sys.argv[1:5]

class Server(asyncssh.SSHServer):
    def begin_auth(self, username):
        return True

    def password_auth_supported(self):
        return True

    def validate_password(self, username, pw):
        return (username, pw) == (user, password)

async def main():
    await asyncssh.listen('127.0.0.1', int(port), reuse_address=True, server_host_keys=[asyncssh.generate_private_key('ssh-ed25519')],
                          server_factory=Server, sftp_factory=lambda chan: asyncssh.SFTPServer(chan, chroot=root))
    print('listening', flush=True)
    await asyncio.Future()

asyncio.run(main())

#!/usr/bin/env bash
# Starts the two download sites of the Download test on this machine only (needs root):
# vsftpd with explicit TLS on 127.0.0.1:21 and OpenSSH's sftp on 127.0.0.1:22, both for the user "britenix"
# (password "britenix"), whose home folder the test fills with data files. The FTP certificate is made here
# for localhost and trusted for Mono's user store, so FluentFTP's certificate check passes.
set -eu
pw=britenix
command -v vsftpd >/dev/null && command -v sshd >/dev/null || {
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq vsftpd openssh-server >/dev/null; }
id britenix >/dev/null 2>&1 || useradd -m -s /bin/bash britenix
echo "britenix:$pw" | chpasswd
d=/etc/britenix-test; mkdir -p $d /var/run/vsftpd/empty /run/sshd
if [ ! -f $d/ftp.pem ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost" \
    -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" -keyout $d/ftp.key -out $d/ftp.pem 2>/dev/null
fi
cert-sync --user $d/ftp.pem >/dev/null
cat > $d/vsftpd.conf <<CONF
listen=YES
listen_address=127.0.0.1
anonymous_enable=NO
local_enable=YES
write_enable=YES
chroot_local_user=NO
pam_service_name=vsftpd
secure_chroot_dir=/var/run/vsftpd/empty
ssl_enable=YES
force_local_logins_ssl=YES
force_local_data_ssl=YES
require_ssl_reuse=NO
rsa_cert_file=$d/ftp.pem
rsa_private_key_file=$d/ftp.key
pasv_enable=YES
pasv_address=127.0.0.1
pasv_min_port=40000
pasv_max_port=40100
background=YES
CONF
# A server already listening is left as it is, so a second run changes nothing.
up() { (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null; }
up 21 || vsftpd $d/vsftpd.conf
cat > $d/sshd_config <<CONF
ListenAddress 127.0.0.1
Port 22
PasswordAuthentication yes
KbdInteractiveAuthentication yes
UsePAM yes
Subsystem sftp internal-sftp
PidFile $d/sshd.pid
CONF
ssh-keygen -A >/dev/null 2>&1
up 22 || /usr/sbin/sshd -f $d/sshd_config
for i in $(seq 50); do up 21 && up 22 && break; sleep 0.1; done
echo "sites on 127.0.0.1:21 (FTPS) and 127.0.0.1:22 (SFTP), user britenix, home /home/britenix"

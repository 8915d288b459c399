/*
 * Stand-in for libeay32.dll, OpenSSL 0.9.x's crypto library for Windows, which can't be had here.
 * It defines nothing itself: it is linked against Debian's libcrypto.so.3 (and keeps that
 * dependency), so every crypto call that Native names under "libeay32.dll" resolves through it.
 */
#include <openssl/crypto.h>

/*
 * Stand-in for ssleay32.dll, OpenSSL 0.9.x's SSL library for Windows, which can't be had here.
 * It is linked against Debian's libssl.so.3 and libcrypto.so.3 (and keeps both dependencies), so
 * every call that Native names under "ssleay32.dll" resolves through them. OpenSSL 3 keeps the
 * four 0.9.x entry points below only as macros; here they are functions that hand on.
 */
#include <openssl/ssl.h>

#undef SSL_library_init
#undef SSL_load_error_strings
#undef SSLv23_method
#undef SSL_get_peer_certificate

int SSL_library_init(void)
{
    return OPENSSL_init_ssl(0, NULL);
}

void SSL_load_error_strings(void)
{
    OPENSSL_init_ssl(OPENSSL_INIT_LOAD_SSL_STRINGS | OPENSSL_INIT_LOAD_CRYPTO_STRINGS, NULL);
}

const SSL_METHOD *SSLv23_method(void)
{
    return TLS_method();
}

/* Takes a reference, as 0.9.x did, so the caller frees the result with X509_free. */
X509 *SSL_get_peer_certificate(const SSL *ssl)
{
    return SSL_get1_peer_certificate(ssl);
}

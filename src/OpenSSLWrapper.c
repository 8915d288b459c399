/*
 * OpenSSLWrapper: the helper library that COpenSSL.CRYPTO_thread_setup and CRYPTO_thread_cleanup
 * call. It gives OpenSSL one pthread mutex for each of its locks and tells it the calling thread's
 * id, so that the library can be used from several threads. OpenSSL 1.1 and later lock by
 * themselves, and against their headers the two registrations compile to nothing.
 */
#include <pthread.h>
#include <openssl/crypto.h>

static pthread_mutex_t *lock_cs;

void pthreads_locking_callback(int mode, int type, const char *file, int line)
{
    if (mode & CRYPTO_LOCK)
        pthread_mutex_lock(&lock_cs[type]);
    else
        pthread_mutex_unlock(&lock_cs[type]);
}

unsigned long pthreads_thread_id(void)
{
    return (unsigned long)pthread_self();
}

void CRYPTO_thread_setup(void)
{
    int i;

    lock_cs = OPENSSL_malloc(CRYPTO_num_locks() * sizeof(pthread_mutex_t));
    for (i = 0; i < CRYPTO_num_locks(); i++)
        pthread_mutex_init(&lock_cs[i], NULL);
    CRYPTO_set_id_callback(pthreads_thread_id);
    CRYPTO_set_locking_callback(pthreads_locking_callback);
}

void CRYPTO_thread_cleanup(void)
{
    int i;

    CRYPTO_set_locking_callback(NULL);
    CRYPTO_set_id_callback(NULL);
    for (i = 0; i < CRYPTO_num_locks(); i++)
        pthread_mutex_destroy(&lock_cs[i]);
    OPENSSL_free(lock_cs);
}

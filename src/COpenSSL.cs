using System;

namespace OpenSSLNET
{
    /// <summary>
    /// OpenSSL 调用库的绑定类
    /// </summary>
    public class COpenSSL
    {
        /// <summary>
        /// A single lock guards both library initialisation and the thread-setup flag, so these
        /// calls never run at the same time as each other within this process.
        /// </summary>
        private static readonly object SyncRoot = typeof(COpenSSL);
        /// <summary>
        /// Tracks whether the helper's thread setup has been done, so that setup and cleanup each
        /// run once per pairing; it is read and written only under SyncRoot.
        /// </summary>
        private static bool m_CRYPTO_thread_setup_finished = false;

        /// <summary>
        /// C 语言库中的 RAND_poll
        /// </summary>
        /// <returns></returns>
        public static int RAND_poll()
        {
            return Native.RAND_poll();
        }

        /// <summary>
        /// C 语言库中的 RAND_status
        /// </summary>
        /// <returns></returns>
        public static int RAND_status()
        {
            return Native.RAND_status();
        }

        /// <summary>
        /// C 语言库中的 SSL_accept
        /// </summary>
        /// <param name="ssl"></param>
        /// <returns></returns>
        public static int SSL_accept(IntPtr ssl)
        {
            return Native.SSL_accept(ssl);
        }

        /// <summary>
        /// C 语言库中的 SSL_clear
        /// </summary>
        /// <param name="ssl"></param>
        /// <returns></returns>
        public static int SSL_clear(IntPtr ssl)
        {
            return Native.SSL_clear(ssl);
        }

        /// <summary>
        /// C 语言库中的 SSL_CTX_check_private_key
        /// </summary>
        /// <param name="ssl_ctx"></param>
        /// <returns></returns>
        public static int SSL_CTX_check_private_key(IntPtr ssl_ctx)
        {
            return Native.SSL_CTX_check_private_key(ssl_ctx);
        }

        /// <summary>
        /// C 语言库中的 SSL_CTX_free
        /// </summary>
        /// <param name="ctx"></param>
        public static void SSL_CTX_free(IntPtr ctx)
        {
            Native.SSL_CTX_free(ctx);
        }

        /// <summary>
        /// C 语言库中的 SSL_CTX_load_verify_locations
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="CAfile"></param>
        /// <param name="CApath"></param>
        /// <returns></returns>
        public static int SSL_CTX_load_verify_locations(IntPtr ctx, string CAfile, string CApath)
        {
            return Native.SSL_CTX_load_verify_locations(ctx, CAfile, CApath);
        }

        /// <summary>
        /// C 语言库中的 SSL_CTX_new
        /// </summary>
        /// <param name="meth"></param>
        /// <returns></returns>
        public static IntPtr SSL_CTX_new(IntPtr meth)
        {
            return Native.SSL_CTX_new(meth);
        }

        /// <summary>
        /// C 语言库中的 SSL_CTX_set_verify, with the library's default verification (no callback)
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="mode"></param>
        public static void SSL_CTX_set_verify(IntPtr ctx, int mode)
        {
            Native.SSL_CTX_set_verify(ctx, mode, null);
        }

        /// <summary>
        /// C 语言库中的 SSL_CTX_use_certificate_file
        /// </summary>
        /// <param name="ssl_ctx"></param>
        /// <param name="file"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static int SSL_CTX_use_certificate_file(IntPtr ssl_ctx, string file, int type)
        {
            return Native.SSL_CTX_use_certificate_file(ssl_ctx, file, type);
        }

        /// <summary>
        /// C 语言库中的 SSL_CTX_use_PrivateKey_file
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="file"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static int SSL_CTX_use_PrivateKey_file(IntPtr ctx, string file, int type)
        {
            return Native.SSL_CTX_use_PrivateKey_file(ctx, file, type);
        }

        /// <summary>
        /// C 语言库中的 SSL_free
        /// </summary>
        /// <param name="ssl"></param>
        public static void SSL_free(IntPtr ssl)
        {
            Native.SSL_free(ssl);
        }

        /// <summary>
        /// C 语言库中的 SSL_get_error
        /// </summary>
        /// <param name="ssl"></param>
        /// <param name="ret_code"></param>
        /// <returns></returns>
        public static int SSL_get_error(IntPtr ssl, int ret_code)
        {
            return Native.SSL_get_error(ssl, ret_code);
        }

        /// <summary>
        /// C 语言库中的 SSL_get_peer_certificate
        /// </summary>
        /// <param name="ssl"></param>
        /// <returns></returns>
        public static IntPtr SSL_get_peer_certificate(IntPtr ssl)
        {
            return Native.SSL_get_peer_certificate(ssl);
        }

        /// <summary>
        /// C 语言库中的 SSL_get_shutdown
        /// </summary>
        /// <param name="ssl"></param>
        /// <returns></returns>
        public static int SSL_get_shutdown(IntPtr ssl)
        {
            return Native.SSL_get_shutdown(ssl);
        }

        /// <summary>
        /// C 语言库中的 SSL_library_init
        /// </summary>
        /// <returns></returns>
        public static int SSL_library_init()
        {
            // The lock keeps two managed threads from running library initialisation at the same
            // time.
            lock (SyncRoot)
            {
                return Native.SSL_library_init();
            }
        }

        /// <summary>
        /// C 语言库中的 SSL_load_error_strings
        /// </summary>
        public static void SSL_load_error_strings()
        {
            lock (SyncRoot)
            {
                Native.SSL_load_error_strings();
            }
        }

        /// <summary>
        /// C 语言库中的 SSL_new
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static IntPtr SSL_new(IntPtr ctx)
        {
            return Native.SSL_new(ctx);
        }

        /// <summary>
        /// C 语言库中的 SSL_read
        /// </summary>
        /// <param name="ssl"></param>
        /// <param name="buf"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static int SSL_read(IntPtr ssl, IntPtr buf, int num)
        {
            return Native.SSL_read(ssl, buf, num);
        }

        /// <summary>
        /// C 语言库中的 SSL_set_fd
        /// </summary>
        /// <param name="ssl"></param>
        /// <param name="fd"></param>
        /// <returns></returns>
        public static int SSL_set_fd(IntPtr ssl, int fd)
        {
            return Native.SSL_set_fd(ssl, fd);
        }

        /// <summary>
        /// C 语言库中的 SSL_shutdown
        /// </summary>
        /// <param name="ssl"></param>
        /// <returns></returns>
        public static int SSL_shutdown(IntPtr ssl)
        {
            return Native.SSL_shutdown(ssl);
        }

        /// <summary>
        /// C 语言库中的 SSL_write
        /// </summary>
        /// <param name="ssl"></param>
        /// <param name="buf"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static int SSL_write(IntPtr ssl, IntPtr buf, int num)
        {
            return Native.SSL_write(ssl, buf, num);
        }

        /// <summary>
        /// C 语言库中的 SSLv23_method
        /// </summary>
        /// <returns></returns>
        public static IntPtr SSLv23_method()
        {
            // The lock is taken here as well, so this call is serialised against library
            // initialisation.
            lock (SyncRoot)
            {
                return Native.SSLv23_method();
            }
        }

        /// <summary>
        /// C 语言库中的 X509_free
        /// </summary>
        /// <param name="a"></param>
        public static void X509_free(IntPtr a)
        {
            Native.X509_free(a);
        }

        /// <summary>
        /// C 语言库中的 X509_get_issuer_name
        /// </summary>
        /// <param name="x509"></param>
        /// <returns></returns>
        public static IntPtr X509_get_issuer_name(IntPtr x509)
        {
            return Native.X509_get_issuer_name(x509);
        }

        /// <summary>
        /// C 语言库中的 X509_get_subject_name
        /// </summary>
        /// <param name="x509"></param>
        /// <returns></returns>
        public static IntPtr X509_get_subject_name(IntPtr x509)
        {
            return Native.X509_get_subject_name(x509);
        }

        /// <summary>
        /// C 语言库中的 X509_NAME_oneline
        /// </summary>
        /// <param name="x509_name"></param>
        /// <param name="buf"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static string X509_NAME_oneline(IntPtr x509_name, string buf, int size)
        {
            // buf is not handed on: OpenSSL then allocates the string itself, and the returned
            // string holds the result whatever buf the caller passes. It is copied, then freed by
            // OpenSSL's own allocator.
            IntPtr name = Native.X509_NAME_oneline(x509_name, null, size);
            string ret = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(name);
            Native.CRYPTO_free(name);
            return ret;
        }

        /// <summary>
        /// 调用动态链接库 OpenSSLWrapper.dll 中的线程安全初始化函数
        /// </summary>
        public static void CRYPTO_thread_setup()
        {
            lock (SyncRoot)
            {
                // Repeated calls after the first one do nothing until CRYPTO_thread_cleanup resets
                // the flag.
                if (m_CRYPTO_thread_setup_finished == false)
                {
                    Native.CRYPTO_thread_setup();
                    // The flag is set only after the native call returns; if that call throws, the
                    // flag stays false and the next call tries again.
                    m_CRYPTO_thread_setup_finished = true;
                }
            }
        }

        /// <summary>
        /// This runs only after a successful setup and then resets the flag, so setup can run again
        /// later; calling it twice, or without a prior setup, does nothing.
        /// </summary>
        public static void CRYPTO_thread_cleanup()
        {
            lock (SyncRoot)
            {
                if (m_CRYPTO_thread_setup_finished == true)
                {
                    Native.CRYPTO_thread_cleanup();
                    m_CRYPTO_thread_setup_finished = false;
                }
            }
        }

    } // class COpenSSL
} // namespace OpenSSLNET

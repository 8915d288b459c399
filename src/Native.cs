/*
 * Declares the raw P/Invoke entry points that COpenSSL forwards to. The certificate, random,
 * object and memory functions come from libeay32.dll, the SSL and SSL_CTX functions from
 * ssleay32.dll, and the thread-lock setup pair from OpenSSLWrapper.dll. Every native object is an
 * IntPtr with no ownership tracking, so whoever receives a handle from a *_new or
 * SSL_get_peer_certificate call must release it with the matching *_free call. String parameters
 * marshal as ANSI char pointers, the DllImport default.
 */
using System;
using System.Runtime.InteropServices;


namespace OpenSSLNET
{
/// <summary>
/// 非类型安全的同名 C 语言函数的包装类。这个类只应在内部调用
/// </summary>
internal class Native
{
    /// <summary>
    /// ok carries the library's own verdict on the current certificate, and store points to the
    /// X509_STORE_CTX being checked; returning nonzero accepts. A delegate passed as a callback
    /// must stay referenced from managed code for as long as the context can call it, otherwise the
    /// garbage collector may reclaim it while native code still holds its function pointer.
    /// </summary>
    public delegate int VERIFY_CALLBACK( int ok, System.IntPtr store );

    /// <summary>
    /// Returns a pointer into the certificate itself, not a copy: it is never freed on its own and
    /// is valid only while the X509 it came from is alive.
    /// </summary>
    [DllImport("libeay32.dll", EntryPoint = "X509_get_subject_name")]
    public static extern System.IntPtr X509_get_subject_name(System.IntPtr x509);

    [DllImport("libeay32.dll", EntryPoint = "X509_get_issuer_name")]
    public static extern System.IntPtr X509_get_issuer_name(System.IntPtr x509);

    /// <summary>
    /// With a null buf OpenSSL allocates the returned string itself, and the caller must release
    /// it with CRYPTO_free.
    /// </summary>
    [DllImport("libeay32.dll", EntryPoint = "X509_NAME_oneline")]
    public static extern System.IntPtr X509_NAME_oneline( System.IntPtr x509_name, string buf, int size );

    /// <summary>
    /// type selects the file encoding, such as SSL_FILETYPE_PEM; the return is 1 on success and 0
    /// or less on failure, with the cause left on the OpenSSL error queue.
    /// </summary>
    [DllImport("ssleay32.dll", EntryPoint = "SSL_CTX_use_certificate_file")]
    public static extern int SSL_CTX_use_certificate_file( System.IntPtr ssl_ctx, string file, int type );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_CTX_check_private_key")]
    public static extern int SSL_CTX_check_private_key( System.IntPtr ssl_ctx );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_get_shutdown")]
    public static extern int SSL_get_shutdown( System.IntPtr ssl );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_clear")]
    public static extern int SSL_clear( System.IntPtr ssl );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_CTX_new")]
    public static extern System.IntPtr SSL_CTX_new( System.IntPtr meth );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_CTX_load_verify_locations")]
    public static extern int SSL_CTX_load_verify_locations( System.IntPtr ctx, string CAfile, string CApath );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_CTX_set_default_verify_paths")]
    public static extern int SSL_CTX_set_default_verify_paths( System.IntPtr ctx );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_CTX_use_certificate_chain_file")]
    public static extern int SSL_CTX_use_certificate_chain_file( System.IntPtr ctx, string file );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_CTX_use_PrivateKey_file")]
    public static extern int SSL_CTX_use_PrivateKey_file( System.IntPtr ctx, string file, int type );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_CTX_set_verify")]
    public static extern void SSL_CTX_set_verify( System.IntPtr ctx, int mode, VERIFY_CALLBACK callback );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_CTX_set_verify_depth")]
    public static extern void SSL_CTX_set_verify_depth( System.IntPtr ctx, int depth );

    /// <summary>
    /// Generic control entry behind OpenSSL's SSL_CTX_set_* macros: cmd picks the operation, and
    /// larg and parg carry its arguments; parg is typed string here, so it always arrives as a char
    /// pointer.
    /// </summary>
    [DllImport("ssleay32.dll", EntryPoint = "SSL_CTX_ctrl")]
    public static extern int SSL_CTX_ctrl( System.IntPtr ctx, int cmd, int larg, string parg );

    /// <summary>
    /// FUNC is declared in opensslnet_struct.cs; the delegate it carries has the same lifetime rule as
    /// VERIFY_CALLBACK.
    /// </summary>
    [DllImport("ssleay32.dll", EntryPoint = "SSL_CTX_callback_ctrl")]
    public static extern int SSL_CTX_callback_ctrl( IntPtr ctx, int param, FUNC fp );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_CTX_free")]
    public static extern void SSL_CTX_free( System.IntPtr ctx );

    //
    // SSL declaraions

    [DllImport("ssleay32.dll", EntryPoint = "SSL_library_init")]
    public static extern int SSL_library_init();

    [DllImport("ssleay32.dll", EntryPoint = "SSL_load_error_strings")]
    public static extern void SSL_load_error_strings();

    [DllImport("ssleay32.dll", EntryPoint = "SSL_new")]
    public static extern System.IntPtr SSL_new( System.IntPtr ctx );

    [DllImport("ssleay32.dll", EntryPoint = "SSLv23_method")]
    public static extern System.IntPtr SSLv23_method();

    /// <summary>
    /// fd is the socket descriptor the connection reads and writes; the socket itself stays owned
    /// by the caller.
    /// </summary>
    [DllImport("ssleay32.dll", EntryPoint = "SSL_set_fd")]
    public static extern int SSL_set_fd( System.IntPtr ssl, int fd );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_get_ciphers")]
    public static extern System.IntPtr SSL_get_ciphers( System.IntPtr ssl );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_set_cipher_list")]
    public static extern int SSL_set_cipher_list( System.IntPtr s, string str );

    /// <summary>
    /// Returns a static string owned by the library: read it with Marshal.PtrToStringAnsi and never
    /// free it. OBJ_nid2sn returns the same kind of string.
    /// </summary>
    [DllImport("ssleay32.dll", EntryPoint = "SSL_cipher_get_version")]
    public static extern System.IntPtr SSL_cipher_get_version( System.IntPtr c );

    /// <summary>
    /// Returns a new reference to the peer's certificate, or zero when the peer sent none; a
    /// nonzero result must be released with X509_free.
    /// </summary>
    [DllImport("ssleay32.dll", EntryPoint = "SSL_get_peer_certificate")]
    public static extern IntPtr SSL_get_peer_certificate( IntPtr ssl );

    /// <summary>
    /// Returns 1 when the server-side handshake completes; for 0 or a negative value, pass that
    /// same value to SSL_get_error to learn whether to retry or give up.
    /// </summary>
    [DllImport("ssleay32.dll", EntryPoint = "SSL_accept")]
    public static extern int SSL_accept( System.IntPtr ssl );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_connect")]
    public static extern int SSL_connect( System.IntPtr ssl );

    /// <summary>
    /// buf must point to at least num bytes of unmanaged or pinned memory; the result is the number
    /// of bytes read, or 0 or less, which SSL_get_error then classifies.
    /// </summary>
    [DllImport("ssleay32.dll", EntryPoint = "SSL_read")]
    public static extern int SSL_read( System.IntPtr ssl, IntPtr buf, int num );

    /// <summary>
    /// The same buffer rule as SSL_read applies; the bytes copied to buf stay unread for the next
    /// SSL_read.
    /// </summary>
    [DllImport("ssleay32.dll", EntryPoint = "SSL_peek")]
    public static extern int SSL_peek( System.IntPtr ssl, System.IntPtr buf, int num );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_write")]
    public static extern int SSL_write( System.IntPtr ssl, IntPtr buf, int num );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_ctrl")]
    public static extern int SSL_ctrl( System.IntPtr ssl, int cmd, int larg, string parg );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_callback_ctrl")]
    public static extern int SSL_callback_ctrl( IntPtr ssl, int param, FUNC fp );

    /// <summary>
    /// ret_code must be the exact return of the SSL call that just failed on this ssl, read before
    /// any other OpenSSL call on the same thread, since the answer also depends on that thread's
    /// error queue.
    /// </summary>
    [DllImport("ssleay32.dll", EntryPoint = "SSL_get_error")]
    public static extern int SSL_get_error( System.IntPtr ssl, int ret_code );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_get_verify_result")]
    public static extern int SSL_get_verify_result( System.IntPtr ssl );

    /// <summary>
    /// Returns 0 when this side's close notification was sent but the peer's has not arrived yet; a
    /// second call completes the two-way close, and 1 means both are done.
    /// </summary>
    [DllImport("ssleay32.dll", EntryPoint = "SSL_shutdown")]
    public static extern int SSL_shutdown( System.IntPtr ssl );

    [DllImport("ssleay32.dll", EntryPoint = "SSL_free")]
    public static extern void SSL_free( System.IntPtr ssl );

    [DllImport("libeay32.dll", EntryPoint = "X509_new")]
    public static extern System.IntPtr X509_new();

    [DllImport("libeay32.dll", EntryPoint = "X509_free")]
    public static extern void X509_free( System.IntPtr a );

    [DllImport("libeay32.dll", EntryPoint = "X509_get_ext_count")]
    public static extern int X509_get_ext_count( System.IntPtr x509 );

    [DllImport("libeay32.dll", EntryPoint = "X509_get_ext")]
    public static extern System.IntPtr X509_get_ext( System.IntPtr x509, int loc );

    [DllImport("libeay32.dll", EntryPoint = "X509_EXTENSION_get_object")]
    public static extern System.IntPtr X509_EXTENSION_get_object( System.IntPtr x509_ext );

    [DllImport("libeay32.dll", EntryPoint = "X509V3_EXT_get")]
    public static extern System.IntPtr X509V3_EXT_get( System.IntPtr x509_ext );

    /// <summary>
    /// Releases memory that OpenSSL allocated for the caller, such as the string X509_NAME_oneline
    /// returns when given a null buffer.
    /// </summary>
    [DllImport("libeay32.dll", EntryPoint = "CRYPTO_free")]
    public static extern void CRYPTO_free( System.IntPtr ptr );

    [DllImport("libeay32.dll", EntryPoint = "RAND_seed")]
    public static extern void RAND_seed( System.IntPtr buf, int num );

    [DllImport("libeay32.dll", EntryPoint = "RAND_add")]
    public static extern void RAND_add( System.IntPtr buf, int num, double entropy );

    [DllImport("libeay32.dll", EntryPoint = "RAND_status")]
    public static extern int RAND_status();

    [DllImport("libeay32.dll", EntryPoint = "RAND_poll")]
    public static extern int RAND_poll();

    [DllImport("libeay32.dll", EntryPoint = "OBJ_nid2sn")]
    public static extern System.IntPtr OBJ_nid2sn( int n );

    [DllImport("libeay32.dll", EntryPoint = "OBJ_obj2nid")]
    public static extern int OBJ_obj2nid( System.IntPtr asn1_object );

    /// <summary>
    /// Installs the locking callbacks OpenSSL needs when used from several threads; COpenSSL keeps
    /// a flag under its lock, so this runs once until CRYPTO_thread_cleanup.
    /// </summary>
    [DllImport("OpenSSLWrapper.dll", EntryPoint = "CRYPTO_thread_setup")]
    public static extern void CRYPTO_thread_setup();

    [DllImport("OpenSSLWrapper.dll", EntryPoint = "CRYPTO_thread_cleanup")]
    public static extern void CRYPTO_thread_cleanup();

}	// class Native
}	// namespace OpenSSLNET

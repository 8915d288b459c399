/*
 * Sets up one OpenSSL context with the certificate and key and checks that they match, then turns
 * on client verification only when a CA file is given. It then accepts a single TCP connection and
 * gives the socket to an SSL object for the handshake. After the handshake, data loops through one
 * unmanaged buffer from SSL_read back out with SSL_write. Nested finally blocks free the buffer
 * and the SSL object before the context, then undo the thread setup. Exit codes are 0 after a
 * clean close, 1 from Fail and 2 for too few arguments.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using OpenSSLNET;

// A TLS echo server on loopback that uses only COpenSSL. It takes the server's certificate and key
// files, a port and, to ask for the client's certificate, the CA file that verifies it; it serves
// one client and echoes what it reads until the client closes.
if (args.Length < 3)
{
    Console.Error.WriteLine("usage: Example CERT_FILE KEY_FILE PORT [CA_FILE]");
    return 2;
}
const int SSL_FILETYPE_PEM = 1, SSL_VERIFY_PEER = 1, SSL_ERROR_ZERO_RETURN = 6;

COpenSSL.SSL_load_error_strings();
COpenSSL.SSL_library_init();
// Paired with CRYPTO_thread_cleanup in the outer finally, which runs on every return after this
// point.
COpenSSL.CRYPTO_thread_setup();
Console.WriteLine("RAND_status: " + COpenSSL.RAND_status());
// SSLv23_method lets the handshake settle on the highest protocol version both sides support.
IntPtr ctx = COpenSSL.SSL_CTX_new(COpenSSL.SSLv23_method());
try
{
    if (COpenSSL.SSL_CTX_use_certificate_file(ctx, args[0], SSL_FILETYPE_PEM) != 1)
        return Fail("cannot load the certificate file " + args[0]);
    if (COpenSSL.SSL_CTX_use_PrivateKey_file(ctx, args[1], SSL_FILETYPE_PEM) != 1)
        return Fail("cannot load the key file " + args[1] + ", or it does not match the certificate");
    // Checked separately because a key load that succeeds does not by itself show the key fits the
    // certificate.
    if (COpenSSL.SSL_CTX_check_private_key(ctx) != 1)
        return Fail("the key does not match the certificate");
    if (args.Length > 3)
    {
        // Without a CA file the server never asks for a client certificate, so the no-certificate
        // branch below is taken.
        if (COpenSSL.SSL_CTX_load_verify_locations(ctx, args[3], null) != 1)
            return Fail("cannot load the CA file " + args[3]);
        COpenSSL.SSL_CTX_set_verify(ctx, SSL_VERIFY_PEER);
    }

    var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[2]));
    listener.Start();
    Console.WriteLine("listening on " + listener.LocalEndpoint);
    using Socket socket = listener.AcceptSocket();
    // Stopped right after the one accept, so no second client can connect.
    listener.Stop();

    IntPtr ssl = COpenSSL.SSL_new(ctx);
    // One 4096-byte buffer is reused for every read and write, and its size must match the length
    // passed to SSL_read.
    IntPtr buf = Marshal.AllocHGlobal(4096);
    try
    {
        // OpenSSL reads and writes the raw socket handle, so the Socket's using scope must outlast
        // SSL_free.
        COpenSSL.SSL_set_fd(ssl, (int)socket.Handle);
        int ret = COpenSSL.SSL_accept(ssl);
        if (ret != 1)
            return Fail("SSL_accept failed, SSL_get_error: " + COpenSSL.SSL_get_error(ssl, ret));

        IntPtr cert = COpenSSL.SSL_get_peer_certificate(ssl);
        if (cert == IntPtr.Zero)
        {
            Console.WriteLine("the client sent no certificate");
        }
        else
        {
            // Null with 0 makes X509_NAME_oneline allocate the returned text itself.
            Console.WriteLine("client subject: " + COpenSSL.X509_NAME_oneline(COpenSSL.X509_get_subject_name(cert), null, 0));
            Console.WriteLine("client issuer: " + COpenSSL.X509_NAME_oneline(COpenSSL.X509_get_issuer_name(cert), null, 0));
            // SSL_get_peer_certificate returns a reference the caller owns, so it is released
            // here.
            COpenSSL.X509_free(cert);
        }

        while ((ret = COpenSSL.SSL_read(ssl, buf, 4096)) > 0)
        {
            Console.Write("echo: " + Marshal.PtrToStringUTF8(buf, ret));
            // Anything short of all ret bytes written back counts as failure.
            if (COpenSSL.SSL_write(ssl, buf, ret) != ret)
                return Fail("SSL_write failed");
        }
        // After the loop ret is 0 or negative, and only SSL_ERROR_ZERO_RETURN (the client's
        // close_notify) is a normal end.
        int error = COpenSSL.SSL_get_error(ssl, ret);
        if (error != SSL_ERROR_ZERO_RETURN)
            return Fail("SSL_read failed, SSL_get_error: " + error);
        Console.WriteLine("the client closed the session");
        COpenSSL.SSL_shutdown(ssl);
        return 0;
    }
    finally
    {
        Marshal.FreeHGlobal(buf);
        COpenSSL.SSL_free(ssl);
    }
}
finally
{
    // Freed last, because the SSL object freed in the inner finally was created from this context.
    COpenSSL.SSL_CTX_free(ctx);
    COpenSSL.CRYPTO_thread_cleanup();
}

static int Fail(string message)
{
    Console.Error.WriteLine(message);
    return 1;
}

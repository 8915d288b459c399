/*
 * Tests the COpenSSL bindings using certificate files that TestCertificates writes to a temporary
 * folder. NewServerContext builds a context holding the server certificate and key. Serve pairs
 * one OpenSSL server session on a loopback socket with a .NET SslStream client on another task, so
 * each handshake and record crosses a real TCP connection. Each test frees the contexts it
 * creates, and Serve frees the SSL object it makes. The private constants are the OpenSSL values
 * these calls take and return.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace OpenSSLNET.Tests
{
    public class COpenSSLTests
    {
        private const int SSL_FILETYPE_PEM = 1;
        private const int SSL_VERIFY_PEER = 1;
        private const int SSL_ERROR_NONE = 0;
        private const int SSL_ERROR_ZERO_RETURN = 6;
        /// <summary>
        /// SSL_get_shutdown bit flags: both set means our close_notify went out and the peer's came
        /// in.
        /// </summary>
        private const int SSL_SENT_SHUTDOWN = 1;
        private const int SSL_RECEIVED_SHUTDOWN = 2;

        [Fact]
        public void LibraryStartsUp()
        {
            COpenSSL.SSL_load_error_strings();
            Assert.Equal(1, COpenSSL.SSL_library_init());
        }

        [Fact]
        public void RandomPoolIsSeeded()
        {
            // RAND_poll gathers entropy first, so RAND_status can report a seeded pool.
            Assert.Equal(1, COpenSSL.RAND_poll());
            Assert.Equal(1, COpenSSL.RAND_status());
        }

        [Fact]
        public void ThreadSetupAndCleanupPairUp()
        {
            // The helper allocates on setup and frees on cleanup: a second setup that reached it
            // would leak, and a cleanup that reached it with no setup before it would free twice.
            COpenSSL.CRYPTO_thread_setup();
            COpenSSL.CRYPTO_thread_setup();
            COpenSSL.CRYPTO_thread_cleanup();
            COpenSSL.CRYPTO_thread_cleanup();
            // A fresh setup after a full cleanup must still work.
            COpenSSL.CRYPTO_thread_setup();
            COpenSSL.CRYPTO_thread_cleanup();
        }

        [Fact]
        public void ServerContextLoadsMatchingCertificateAndKeyOnly()
        {
            IntPtr ctx = NewServerContext();
            Assert.Equal(1, COpenSSL.SSL_CTX_check_private_key(ctx));
            COpenSSL.SSL_CTX_free(ctx);

            ctx = COpenSSL.SSL_CTX_new(COpenSSL.SSLv23_method());
            Assert.Equal(1, COpenSSL.SSL_CTX_use_certificate_file(ctx, TestCertificates.ServerCert, SSL_FILETYPE_PEM));
            // The result of this load is left unchecked, because whether or not the mismatched key
            // is taken, the check below must report 0.
            COpenSSL.SSL_CTX_use_PrivateKey_file(ctx, TestCertificates.OtherKey, SSL_FILETYPE_PEM);
            Assert.Equal(0, COpenSSL.SSL_CTX_check_private_key(ctx));
            // Missing files make both loaders return 0 instead of throwing.
            Assert.Equal(0, COpenSSL.SSL_CTX_use_certificate_file(ctx, TestCertificates.ServerCert + ".missing", SSL_FILETYPE_PEM));
            Assert.Equal(0, COpenSSL.SSL_CTX_use_PrivateKey_file(ctx, TestCertificates.ServerKey + ".missing", SSL_FILETYPE_PEM));
            COpenSSL.SSL_CTX_free(ctx);
        }

        [Fact]
        public void SessionEchoesWhatTheClientSentAndSeesItsCloseNotify()
        {
            IntPtr ctx = NewServerContext();
            byte[] sent = Encoding.ASCII.GetBytes("hello over TLS");
            Serve(ctx, null,
                async tls =>
                {
                    await tls.WriteAsync(sent);
                    byte[] echoed = new byte[sent.Length];
                    // Keeps reading until all 14 bytes of "hello over TLS" arrive, however the
                    // server's reply is split.
                    await tls.ReadExactlyAsync(echoed);
                    Assert.Equal(sent, echoed);
                    // The client's close_notify is what makes the server's second SSL_read end
                    // with SSL_ERROR_ZERO_RETURN.
                    await tls.ShutdownAsync();
                },
                ssl =>
                {
                    IntPtr buf = Marshal.AllocHGlobal(256);
                    try
                    {
                        // The one 14-byte write arrives as one record, and the 256-byte buffer
                        // holds all of it in one read.
                        int read = COpenSSL.SSL_read(ssl, buf, 256);
                        Assert.Equal(sent.Length, read);
                        Assert.Equal(SSL_ERROR_NONE, COpenSSL.SSL_get_error(ssl, read));
                        Assert.Equal(read, COpenSSL.SSL_write(ssl, buf, read));

                        read = COpenSSL.SSL_read(ssl, buf, 256);
                        Assert.True(read <= 0);
                        Assert.Equal(SSL_ERROR_ZERO_RETURN, COpenSSL.SSL_get_error(ssl, read));
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(buf);
                    }
                    // Returns 1 because the client's close_notify was already received, so sending
                    // ours completes the two-way shutdown.
                    Assert.Equal(1, COpenSSL.SSL_shutdown(ssl));
                    Assert.Equal(SSL_SENT_SHUTDOWN | SSL_RECEIVED_SHUTDOWN, COpenSSL.SSL_get_shutdown(ssl));
                    // Resets the finished session so the SSL object could be used again, and
                    // returns 1 on success.
                    Assert.Equal(1, COpenSSL.SSL_clear(ssl));
                });
            COpenSSL.SSL_CTX_free(ctx);
        }

        [Fact]
        public void ServerReadsTheClientCertificateItAskedFor()
        {
            IntPtr ctx = NewServerContext();
            Assert.Equal(1, COpenSSL.SSL_CTX_load_verify_locations(ctx, TestCertificates.CaFile, null));
            COpenSSL.SSL_CTX_set_verify(ctx, SSL_VERIFY_PEER);

            var clientCertificates = new X509CertificateCollection
            {
                X509Certificate2.CreateFromPemFile(TestCertificates.ClientCert, TestCertificates.ClientKey)
            };
            Serve(ctx, clientCertificates, null, ssl =>
            {
                IntPtr cert = COpenSSL.SSL_get_peer_certificate(ssl);
                Assert.NotEqual(IntPtr.Zero, cert);
                // Covers both calling forms of X509_NAME_oneline: a 256-character buffer with its
                // length here, and null with 0 below.
                Assert.Equal("/CN=Test Client", COpenSSL.X509_NAME_oneline(COpenSSL.X509_get_subject_name(cert), new string(' ', 256), 256));
                Assert.Equal("/CN=Test CA", COpenSSL.X509_NAME_oneline(COpenSSL.X509_get_issuer_name(cert), null, 0));
                COpenSSL.X509_free(cert);
                COpenSSL.SSL_shutdown(ssl);
            });

            // Same context, but the client offers no certificate: SSL_VERIFY_PEER alone lets the
            // handshake finish, and no peer certificate is returned.
            Serve(ctx, null, null, ssl =>
            {
                Assert.Equal(IntPtr.Zero, COpenSSL.SSL_get_peer_certificate(ssl));
                COpenSSL.SSL_shutdown(ssl);
            });
            COpenSSL.SSL_CTX_free(ctx);
        }

        private static IntPtr NewServerContext()
        {
            IntPtr ctx = COpenSSL.SSL_CTX_new(COpenSSL.SSLv23_method());
            Assert.NotEqual(IntPtr.Zero, ctx);
            Assert.Equal(1, COpenSSL.SSL_CTX_use_certificate_file(ctx, TestCertificates.ServerCert, SSL_FILETYPE_PEM));
            Assert.Equal(1, COpenSSL.SSL_CTX_use_PrivateKey_file(ctx, TestCertificates.ServerKey, SSL_FILETYPE_PEM));
            return ctx;
        }

        /// <summary>
        /// Accepts one loopback connection and runs a session of ctx on it, while the framework's
        /// SslStream connects as the client, runs client (if any), then reads until the server closes.
        /// </summary>
        private static void Serve(IntPtr ctx, X509CertificateCollection clientCertificates, Func<SslStream, Task> client, Action<IntPtr> server)
        {
            // Port 0 lets the OS pick a free port, which is read back so the client can connect.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task clientRun = Task.Run(async () =>
            {
                using var tcp = new TcpClient();
                await tcp.ConnectAsync(IPAddress.Loopback, port);
                // Accepts any server certificate, so the test CA need not be in the machine's
                // trust store.
                using var tls = new SslStream(tcp.GetStream(), false, (sender, certificate, chain, errors) => true);
                await tls.AuthenticateAsClientAsync(new SslClientAuthenticationOptions
                {
                    TargetHost = "localhost",
                    ClientCertificates = clientCertificates
                });
                if (client != null)
                    await client(tls);
                // The client's last read must see end of stream, so each server callback shuts its
                // session down before returning.
                Assert.Equal(0, await tls.ReadAsync(new byte[1]));
            });
            // The listener already runs before the client task starts, so its connect cannot
            // arrive too early.
            using (Socket socket = listener.AcceptSocket())
            {
                listener.Stop();
                IntPtr ssl = COpenSSL.SSL_new(ctx);
                try
                {
                    Assert.Equal(1, COpenSSL.SSL_set_fd(ssl, (int)socket.Handle));
                    Assert.Equal(1, COpenSSL.SSL_accept(ssl));
                    server(ssl);
                }
                finally
                {
                    // Runs before the using block disposes the socket, since OpenSSL still holds
                    // its handle.
                    COpenSSL.SSL_free(ssl);
                }
            }
            // Rethrows client assertion failures wrapped in an AggregateException, and returns
            // false, failing the test, after 30 seconds.
            Assert.True(clientRun.Wait(TimeSpan.FromSeconds(30)));
        }
    }
}

/*
 * Mirrors OpenSSL's C definitions in managed form: numeric #define groups as enums, cipher-list
 * keywords as static strings, struct layouts for reading native memory, and delegate types for C
 * function pointers. Structs use sequential layout so fields follow the C declaration order.
 * Pointers to other objects become IntPtr, fixed C arrays become ByValArray fields whose SizeConst
 * must match the C length, and unions become explicit-layout structs with every member at offset
 * 0. Several array sizes are taken from the enums, so changing an enum value also resizes the
 * struct that uses it.
 */
using System;
using System.Runtime.InteropServices;

namespace OpenSSLNET
{

    /// <summary>
    /// 托管代码中的 C 语言结构定义
    /// </summary>
    public enum ENUM_EVP : int
    {
        /// <summary>
        /// Byte sizes for cipher keys, digests and IVs; as an int enum, its values cast straight to
        /// buffer lengths or SizeConst.
        /// </summary>
        EVP_RC2_KEY_SIZE = 16,
        EVP_RC4_KEY_SIZE = 16,
        EVP_BLOWFISH_KEY_SIZE = 16,
        EVP_CAST5_KEY_SIZE = 16,
        EVP_RC5_32_12_16_KEY_SIZE = 16,
        EVP_MAX_MD_SIZE = 36,
        EVP_MAX_KEY_LENGTH = 24,
        EVP_MAX_IV_LENGTH = 8
    }

    public enum ENUM_ASN1 : int
    {
        /// <summary>
        /// The ASN.1 tag-class bits for context-specific tags; a tag number is ORed in, e.g. 0x80 |
        /// 3 = 0x83 for the primitive tag [3].
        /// </summary>
        V_ASN1_CONTEXT_SPECIFIC = 0x80,
    }

    /// <summary>
    /// The underlying type is long, so members need an (int) cast where an int is required, as
    /// BF_KEY does for its array size.
    /// </summary>
    public enum ENUM_BF : long
    {
        BF_ROUNDS = 16,
        BF_BLOCK = 8
    }

    /// <summary>
    /// These size BN_CTX's inline arrays: BN_CTX_NUM BIGNUM slots and BN_CTX_NUM_POS saved
    /// positions.
    /// </summary>
    public enum ENUM_BN : long
    {
        BN_CTX_NUM = 16,
        BN_CTX_NUM_POS = 12
    }

    public enum ENUM_MD2 : long
    {
        MD2_DIGEST_LENGTH = 16,
        MD2_BLOCK = 16
    }

    public enum ENUM_MD4 : long
    {
        MD4_CBLOCK = 64,
        /// <summary>
        /// Derived from the block size: 64 bytes / 4 = 16 32-bit words per block; the MD5 and
        /// RIPEMD160 LBLOCK members follow the same rule.
        /// </summary>
        MD4_LBLOCK = (MD4_CBLOCK / 4),
        MD4_DIGEST_LENGTH = 16,
    }

    public enum ENUM_MD5 : long
    {
        MD5_CBLOCK = 64,
        MD5_LBLOCK = (MD5_CBLOCK / 4),
        MD5_DIGEST_LENGTH = 16,
    }

    public enum ENUM_MDC2 : long
    {
        MDC2_BLOCK = 8,
        MDC2_DIGEST_LENGTH = 16,
    }

    public enum ENUM_RC5 : long
    {
        RC5_8_ROUNDS = 8,
        RC5_12_ROUNDS = 12,
        RC5_16_ROUNDS = 16,
    }

    public enum ENUM_RIPEMD : long
    {
        RIPEMD160_CBLOCK = 64,
        RIPEMD160_LBLOCK = (RIPEMD160_CBLOCK / 4),
        RIPEMD160_DIGEST_LENGTH = 20,
    }

    public enum ENUM_SHA : long
    {
        SHA_LBLOCK = 16,
        /// <summary>
        /// SHA_CBLOCK = 16 words * 4 = 64 bytes per block.
        /// </summary>
        SHA_CBLOCK = (SHA_LBLOCK * 4),
        /// <summary>
        /// 64 - 8 = 56: the room in the last block for message bytes and padding, before the
        /// trailing 8-byte message length.
        /// </summary>
        SHA_LAST_BLOCK = (SHA_CBLOCK - 8),
        SHA_DIGEST_LENGTH = 20,
    }

    public enum ENUM_SSL : int
    {
        SSL_MAX_KEY_ARG_LENGTH = 8,

        SSL_MAX_MASTER_KEY_LENGTH = 48,
        /* This is used to determin the size of some strings */
        SSL_MAX_SSL_SESSION_ID_LENGTH = 32,
        SSL_MAX_SID_CTX_LENGTH = 32,

        /// <summary>
        /// Written as bits over 8 so the value reads as a 512-bit modulus: 512 / 8 = 64 bytes.
        /// </summary>
        SSL_MIN_RSA_MODULUS_LENGTH_IN_BYTES = (512 / 8),
        /* These are used to define bit masks */
        SSL_PKEY_RSA_ENC = 0,
        SSL_PKEY_RSA_SIGN = 1,
        SSL_PKEY_DSA_SIGN = 2,
        SSL_PKEY_DH_RSA = 3,
        SSL_PKEY_DH_DSA = 4,
        /// <summary>
        /// Equals the count of the consecutive SSL_PKEY values 0 through 4 above, so it can size an
        /// array indexed by them.
        /// </summary>
        SSL_PKEY_NUM = 5,

        /// <summary>
        /// Byte lengths for SSLv2 handshake fields, given in MIN and MAX pairs where the protocol
        /// allows a range.
        /// </summary>
        SSL2_MAX_CHALLENGE_LENGTH = 32,
        SSL2_CHALLENGE_LENGTH = 16,
        SSL2_MIN_CHALLENGE_LENGTH = 16,
        SSL2_CONNECTION_ID_LENGTH = 16,
        SSL2_MAX_CONNECTION_ID_LENGTH = 16,
        SSL2_SSL_SESSION_ID_LENGTH = 16,
        SSL2_MAX_CERT_CHALLENGE_LENGTH = 32,
        SSL2_MIN_CERT_CHALLENGE_LENGTH = 16,
        SSL2_MAX_KEY_MATERIAL_LENGTH = 24,

        SSL3_RANDOM_SIZE = 32,
        SSL3_CT_NUMBER = 7,
    }

    public enum ENUM_SSL_AD_DEFINE : long
    {
        /// <summary>
        /// OpenSSL reports a received alert as this offset plus the alert value, e.g. 1000 + 40 =
        /// 1040 for SSL_AD_HANDSHAKE_FAILURE.
        /// </summary>
        SSL_AD_REASON_OFFSET = 1000,

        /* fatal */
        SSL_AD_CLOSE_NOTIFY = 0,
        SSL_AD_UNEXPECTED_MESSAGE = 10,
        SSL_AD_BAD_RECORD_MAC = 20,
        SSL_AD_DECRYPTION_FAILED = 21,
        SSL_AD_RECORD_OVERFLOW = 22,
        SSL_AD_DECOMPRESSION_FAILURE = 30,
        SSL_AD_HANDSHAKE_FAILURE = 40,
        SSL_AD_NO_CERTIFICATE = 41,
        SSL_AD_BAD_CERTIFICATE = 42,
        SSL_AD_UNSUPPORTED_CERTIFICATE = 43,
        SSL_AD_CERTIFICATE_REVOKED = 44,
        SSL_AD_CERTIFICATE_EXPIRED = 45,
        SSL_AD_CERTIFICATE_UNKNOWN = 46,
        SSL_AD_ILLEGAL_PARAMETER = 47,
        SSL_AD_UNKNOWN_CA = 48,
        SSL_AD_ACCESS_DENIED = 49,
        SSL_AD_DECODE_ERROR = 50,
        SSL_AD_DECRYPT_ERROR = 51,
        SSL_AD_EXPORT_RESTRICTION = 60,
        SSL_AD_PROTOCOL_VERSION = 70,
        SSL_AD_INSUFFICIENT_SECURITY = 71,
        SSL_AD_INTERNAL_ERROR = 80,
        SSL_AD_USER_CANCELLED = 90,
        SSL_AD_NO_RENEGOTIATION = 100,
    }

    public enum ENUM_SSL_CB_DEFINE : long
    {
        /// <summary>
        /// Bit flags that are ORed together in the where argument of an info callback; test them
        /// with &amp;, not ==.
        /// </summary>
        SSL_CB_LOOP = 0x01,
        SSL_CB_EXIT = 0x02,
        SSL_CB_READ = 0x04,
        SSL_CB_WRITE = 0x08,
        SSL_CB_ALERT = 0x4000,			/* used in callback */
        /// <summary>
        /// 0x4000 | 0x04 = 0x4004: an alert that was read.
        /// </summary>
        SSL_CB_READ_ALERT = (SSL_CB_ALERT | SSL_CB_READ),
        SSL_CB_WRITE_ALERT = (SSL_CB_ALERT | SSL_CB_WRITE),
        /// <summary>
        /// 0x2000 marks the server side and 0x1000 the client side, e.g. SSL_CB_ACCEPT_LOOP = 0x01
        /// | 0x2000 = 0x2001.
        /// </summary>
        SSL_CB_ACCEPT_LOOP = (SSL_CB_LOOP | 0x2000),
        SSL_CB_ACCEPT_EXIT = (SSL_CB_EXIT | 0x2000),
        SSL_CB_CONNECT_LOOP = (SSL_CB_LOOP | 0x1000),
        SSL_CB_CONNECT_EXIT = (SSL_CB_EXIT | 0x1000),
        SSL_CB_HANDSHAKE_START = 0x10,
        SSL_CB_HANDSHAKE_DONE = 0x20,
    }

    public enum ENUM_SSL_COMMON_DEFINE : long
    {
        /// <summary>
        /// The values SSL_want reports for what an SSL object is waiting on; SSL_NOTHING means no
        /// I/O is pending.
        /// </summary>
        SSL_NOTHING = 1,
        SSL_WRITING = 2,
        SSL_READING = 3,
        SSL_X509_LOOKUP = 4,
    }

    /// <summary>
    /// 根据开放源代码中的 ssl.h 而定义的 C# 常量
    /// </summary>
    public class SSL_TXT_DEFINE
    {
        /// <summary>
        /// Cipher-suite names and keyword strings for building a cipher list to pass to
        /// SSL_set_cipher_list, which Native declares.
        /// </summary>
        public static string SSL_TXT_NULL_WITH_MD5 = "NULL-MD5";

        public static string SSL_TXT_RC4_128_WITH_MD5 = "RC4-MD5";
        public static string SSL_TXT_RC4_128_EXPORT40_WITH_MD5 = "EXP-RC4-MD5";
        public static string SSL_TXT_RC2_128_CBC_WITH_MD5 = "RC2-CBC-MD5";
        public static string SSL_TXT_RC2_128_CBC_EXPORT40_WITH_MD5 = "EXP-RC2-CBC-MD5";
        public static string SSL_TXT_IDEA_128_CBC_WITH_MD5 = "IDEA-CBC-MD5";
        public static string SSL_TXT_DES_64_CBC_WITH_MD5 = "DES-CBC-MD5";
        public static string SSL_TXT_DES_64_CBC_WITH_SHA = "DES-CBC-SHA";
        public static string SSL_TXT_DES_192_EDE3_CBC_WITH_MD5 = "DES-CBC3-MD5";
        public static string SSL_TXT_DES_192_EDE3_CBC_WITH_SHA = "DES-CBC3-SHA";


        public static string SSL_TXT_LOW = "LOW";
        public static string SSL_TXT_MEDIUM = "MEDIUM";
        public static string SSL_TXT_HIGH = "HIGH";


        public static string SSL_TXT_kFZA = "kFZA";
        public static string SSL_TXT_aFZA = "aFZA";
        public static string SSL_TXT_eFZA = "eFZA";
        public static string SSL_TXT_FZA = "FZA";

        public static string SSL_TXT_aNULL = "aNULL";
        public static string SSL_TXT_eNULL = "eNULL";
        public static string SSL_TXT_NULL = "NULL";

        public static string SSL_TXT_kRSA = "kRSA";
        public static string SSL_TXT_kDHr = "kDHr";
        public static string SSL_TXT_kDHd = "kDHd";
        public static string SSL_TXT_kEDH = "kEDH";
        public static string SSL_TXT_aRSA = "aRSA";
        public static string SSL_TXT_aDSS = "aDSS";
        public static string SSL_TXT_aDH = "aDH";
        public static string SSL_TXT_DSS = "DSS";
        public static string SSL_TXT_DH = "DH";
        public static string SSL_TXT_EDH = "EDH";
        public static string SSL_TXT_ADH = "ADH";
        public static string SSL_TXT_RSA = "RSA";
        public static string SSL_TXT_DES = "DES";
        public static string SSL_TXT_3DES = "3DES";
        public static string SSL_TXT_RC4 = "RC4";
        public static string SSL_TXT_RC2 = "RC2";
        public static string SSL_TXT_IDEA = "IDEA";
        public static string SSL_TXT_MD5 = "MD5";
        public static string SSL_TXT_SHA1 = "SHA1";
        public static string SSL_TXT_SHA = "SHA";
        public static string SSL_TXT_EXP = "EXP";
        public static string SSL_TXT_EXPORT = "EXPORT";
        public static string SSL_TXT_EXP40 = "EXPORT40";
        public static string SSL_TXT_EXP56 = "EXPORT56";
        public static string SSL_TXT_SSLV2 = "SSLv2";
        public static string SSL_TXT_SSLV3 = "SSLv3";
        public static string SSL_TXT_TLSV1 = "TLSv1";
        public static string SSL_TXT_ALL = "ALL";

        public static string SSL_DEFAULT_CIPHER_LIST = "ALL:!ADH:RC4+RSA:+SSLv2:@STRENGTH";
    }

    /// <summary>
    /// sn and ln marshal as char pointers to the short and long names, read into strings when the
    /// struct is copied out of native memory; data points to length bytes of the encoded
    /// identifier, and nid is the number OBJ_obj2nid returns.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ASN1_OBJECT
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string sn;
        [MarshalAs(UnmanagedType.LPStr)]
        public string ln;
        public int nid;
        public int length;
        public IntPtr data;
        public int flags;
    }

    /// <summary>
    /// data points to length bytes that need not end in a zero byte, so read exactly length bytes
    /// with Marshal.Copy rather than as a C string; type holds the ASN.1 tag of the content.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ASN1_STRING
    {
        /* Caution: This should stay as 'int' to maintain
           * binary x86 compatibility
           */
        public int length;
        public int type;
        public IntPtr data;
        /* The value of the following field depends on the type
        * being held.  It is mostly being used for BIT_STRING so
         * if the input data has a non-zero 'unused bits' value, it
         * will be handled correctly */
        public int flags;
    }

    /// <summary>
    /// type says which member of value is valid; for example, a boolean type is read from
    /// value.boolean and an OID from value.asn1_object, an ASN1_OBJECT pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ASN1_TYPE
    {
        public int type;
        /// <summary>
        /// The union of pointers that type tells how to read.
        /// </summary>
        public VALUE value;
        /// <summary>
        /// Every member starts at offset 0, so the struct is one pointer wide and each field
        /// reinterprets the same bytes; boolean reads only the first 4 of them.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct VALUE
        {			// original is union
            [FieldOffset(0)]
            public IntPtr ptr;
            [FieldOffset(0)]
            public int boolean;
            [FieldOffset(0)]
            public IntPtr asn1_string;
            [FieldOffset(0)]
            public IntPtr asn1_object;
            [FieldOffset(0)]
            public IntPtr integer;
            [FieldOffset(0)]
            public IntPtr enumerated;
            [FieldOffset(0)]
            public IntPtr bit_string;
            [FieldOffset(0)]
            public IntPtr octet_string;
            [FieldOffset(0)]
            public IntPtr printablestring;
            [FieldOffset(0)]
            public IntPtr t61string;
            [FieldOffset(0)]
            public IntPtr ia5string;
            [FieldOffset(0)]
            public IntPtr generalstring;
            [FieldOffset(0)]
            public IntPtr bmpstring;
            [FieldOffset(0)]
            public IntPtr universalstring;
            [FieldOffset(0)]
            public IntPtr utctime;
            [FieldOffset(0)]
            public IntPtr generalizedtime;
            [FieldOffset(0)]
            public IntPtr visiblestring;
            [FieldOffset(0)]
            public IntPtr utf8string;
            /* set and sequence are left complete and still
             * contain the set or sequence bytes */
            [FieldOffset(0)]
            public IntPtr asn1_set;
            [FieldOffset(0)]
            public IntPtr sequence;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct AUTHORITY_KEYID_st
    {
        /* X509v3_AUTHORITY_KEYID */
        public IntPtr keyid;		/* ASN1_OCTET_STRING */
        public IntPtr issuer;		/* AUTHORITY_INST *ISSUER_SERIAL */
        public IntPtr serial;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BF_KEY
    {
        /// <summary>
        /// BF_ROUNDS + 2 = 18 subkeys in the P-array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)ENUM_BF.BF_ROUNDS + 2)]
        public UInt32[] P;
        /// <summary>
        /// 4 * 256 = 1024 words: four S-boxes of 256 entries each, stored flat.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4 * 256)]
        public UInt32[] S;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BIGNUM
    {
        /// <summary>
        /// A raw pointer, so the project must compile with unsafe code; top counts the used 32-bit
        /// words of d, e.g. 2 for a 40-bit value, while dmax is the allocated count, so top never
        /// exceeds dmax.
        /// </summary>
        public unsafe UInt32* d;        /* Pointer to an array of 'BN_BITS2' bit chunks. */
        public Int32 top;               /* Index of last used d +1. */
        /* The next are internal book keeping for bn_expand. */
        public Int32 dmax;              /* Size of the d array. */
        public Int32 neg;               /* one if the number is negative */
        public Int32 flags;
    }

    public delegate int BIO_CALLBACK(
                    IntPtr bio,
                    int arg1,
                    [MarshalAs(UnmanagedType.LPStr)] string arg2,
                    int arg3,
                    int arg4,
                    int arg5);
    /// <summary>
    /// The fields follow the C struct in order; ex_data is embedded by value, so its two fields sit
    /// inline at the end, and next_bio and prev_bio link the BIO chain a filter BIO sits in.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BIO
    {
        public IntPtr method;
        /* bio, mode, argp, argi, argl, ret */
        public BIO_CALLBACK callback;
        [MarshalAs(UnmanagedType.LPStr)]
        public string cb_arg; 		/* first argument for the callback */
        public int init;
        public int shutdown;
        public int flags;		/* extra storage */
        public int retry_reason;
        public int num;
        public IntPtr ptr;
        public IntPtr next_bio;        /* used by filter BIOs */
        public IntPtr prev_bio;		/* used by filter BIOs */
        /// <summary>
        /// Counts the holders of this BIO; each free call decrements it, and the memory is released
        /// when it reaches zero.
        /// </summary>
        public int references;
        public UInt32 num_read;
        public UInt32 num_write;
        public CRYPTO_EX_DATA ex_data;
    };

    public delegate int FAR_BWRITE();
    public delegate int FAR_BREAD();
    public delegate int FAR_BPUTS();
    public delegate int FAR_BGETS();
    public delegate int FAR_CTRL();
    public delegate int FAR_CREATE();
    public delegate int FAR_DESTROY();
    public delegate int FAR_CALLBACK_CTRL();
    /// <summary>
    /// Each delegate field marshals as a C function pointer in the slot of the matching BIO
    /// operation; name is the method's display name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BIO_METHOD
    {
        public int type;
        [MarshalAs(UnmanagedType.LPStr)]
        public string name;
        /* bio, mode, argp, argi, argl, ret */
        public FAR_BWRITE bwrite;
        public FAR_BREAD bread;
        public FAR_BPUTS bputs;
        public FAR_BGETS bgets;
        public FAR_CTRL ctrl;
        public FAR_CREATE create;
        public FAR_DESTROY destroy;
        /* bio, mode, argp, argi, argl, ret */
        public FAR_CALLBACK_CTRL callback_ctrl;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BN_BLINDING
    {
        public int init;
        public IntPtr A;
        public IntPtr Ai;
        public IntPtr mod;           /* just a reference */
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BN_CTX
    {
        /// <summary>
        /// tos indexes the next free entry of bn; bn holds 16 whole BIGNUM structs inline and pos
        /// holds 12 ints, the sizes coming from ENUM_BN.
        /// </summary>
        public int tos;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)ENUM_BN.BN_CTX_NUM)]
        public BIGNUM[] bn;
        public int flags;
        /* Args to and from functions are indexed by this. */
        public int depth;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)ENUM_BN.BN_CTX_NUM_POS)]
        public int[] pos;
        public int too_many;
    }

    public delegate int BN_MOD_EXP(IntPtr r, IntPtr a, IntPtr p, IntPtr m, IntPtr ctx, IntPtr m_ctx);

    [StructLayout(LayoutKind.Sequential)]
    public struct BN_MONT_CTX
    {
        /// <summary>
        /// RR, N and Ni are whole BIGNUM structs, not pointers, so each takes BIGNUM's full size
        /// inside this struct.
        /// </summary>
        public int ri;                /* number of bits in R */
        public BIGNUM RR;              /* used to convert to montgomery form */
        public BIGNUM N;               /* The modulus */
        public BIGNUM Ni;              /* R*(1/R mod N) - N*Ni = 1 */
        /* (Ni is only stored for bignum algorithm) */
        public UInt32 n0;              /* least significant word of Ni */
        public int flags;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BUF_MEM
    {
        /// <summary>
        /// length is the number of bytes in use and max the allocated capacity, so length never
        /// exceeds max.
        /// </summary>
        public int length;				// length(non-negative)
        [MarshalAs(UnmanagedType.LPStr)]
        public string data;
        public int max;
    }

    public delegate int CALLBACK_CTRL();
    [StructLayout(LayoutKind.Sequential)]
    public struct CAST_KEY
    {
        /// <summary>
        /// 32 words of expanded key schedule; short_key is nonzero for keys short enough to use
        /// fewer rounds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public UInt32[] data;
        public int short_key;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CERT_PKEY
    {
        public IntPtr x509;
        public IntPtr privatekey;
    }

    public delegate int CLEANUP(IntPtr ctx);
    public delegate int CLIENT_CERT_CB();
    public delegate int COMPRESS();


    [StructLayout(LayoutKind.Sequential)]
    public struct COMP_CTX
    {
        public IntPtr meth;
        public UInt32 compress_in;
        public UInt32 compress_out;
        public UInt32 expand_in;
        public UInt32 expand_out;
        public CRYPTO_EX_DATA ex_data;
    }

    public delegate int INIT_COMP();
    public delegate int FINISH();
    public delegate int EXPAND();
    [StructLayout(LayoutKind.Sequential)]
    public struct COMP_METHOD
    {
        public int type;		/* NID for compression library */
        [MarshalAs(UnmanagedType.LPStr)]
        public string name;	/* A text string to identify the library */
        /* bio, mode, argp, argi, argl, ret */
        public INIT_COMP init;
        public FINISH finish;
        public COMPRESS compress;
        public EXPAND expand;
        /* bio, cmd, larg, parg */
        public CTRL ctrl;
        /* cmd, bio, mode, fp */
        public CALLBACK_CTRL callback_ctrl;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CONF_VALUE
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string section;
        [MarshalAs(UnmanagedType.LPStr)]
        public string name;
        [MarshalAs(UnmanagedType.LPStr)]
        public string val;
    }

    /// <summary>
    /// Embedded by value, not by pointer, in BIO, COMP_CTX, DH and DSA; sk points to the stack of
    /// per-object application data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CRYPTO_EX_DATA
    {
        public IntPtr sk;
        public int dummy;
    }

    public delegate int CTRL();
    /// <summary>
    /// The typed form of Native.VERIFY_CALLBACK: the second argument is an X509_STORE_CTX pointer
    /// instead of an IntPtr, which needs unsafe code.
    /// </summary>
    public unsafe delegate int DEFAULT_VERIFY_CALLBACK(
                            int ok,
                            X509_STORE_CTX *ctx);

    /// <summary>
    /// 8 unsigned bytes, as DES_cblock is in des.h.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct des_cblock
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] data;
    }

    /// <summary>
    /// The 8-byte key union ks comes first and weak_key after it, as in des.h.
    /// </summary>
    public struct DES_KEY_STRUCT
    {
        public KS ks;
        public int weak_key;
        [StructLayout(LayoutKind.Explicit)]
        public struct KS
        {
            [FieldOffset(0)]
            public des_cblock cblock;
            [FieldOffset(0)]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public UInt32[] deslong;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DES_KEY_SCHEDULE
    {
        /// <summary>
        /// 16 key structs, one per DES round.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public DES_KEY_STRUCT[] des_key_schedule;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DH
    {
        /* This first argument is used to pickup errors when
         * a DH is passed instead of a EVP_PKEY */
        public int pad;
        public int version;
        public IntPtr p;
        public IntPtr g;
        /// <summary>
        /// When nonzero, the private key length in bits to generate; 0 lets the library choose.
        /// </summary>
        public int length;             /* optional */
        public IntPtr pub_key;  /* g^x */
        public IntPtr priv_key; /* x */
        public int flags;
        [MarshalAs(UnmanagedType.LPStr)]
        public string method_mont_p;
        /* Place holders if we want to do X9.42 DH */
        public IntPtr q;
        public IntPtr j;
        public IntPtr seed;
        public int seedlen;
        public IntPtr counter;
        public int references;
        public CRYPTO_EX_DATA ex_data;
        public IntPtr meth;
    }

    public delegate int DH_BN_MOD_EXP(IntPtr dh, IntPtr r, IntPtr a, IntPtr p, IntPtr m, IntPtr ctx, IntPtr m_ctx);
    public delegate int DH_GENERATE_KEY(IntPtr dh);
    public delegate int DH_COMPUTE_KEY(
                    [MarshalAs(UnmanagedType.LPStr)] string key,
                    IntPtr pub_key,
                    IntPtr dh);
    public delegate int DH_INIT(IntPtr dh);
    public delegate int DH_FINISH(IntPtr dh);
    [StructLayout(LayoutKind.Sequential)]
    public struct DH_METHOD
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string name;
        public DH_GENERATE_KEY generate_key;
        public DH_COMPUTE_KEY compute_key;
        public DH_BN_MOD_EXP bn_mod_exp;		/* Can be null */
        public DH_INIT init;			/* [optional] */
        public DH_FINISH finish;			/* [optional] */
        public int flags;
        [MarshalAs(UnmanagedType.LPStr)]
        public string app_data;
    }

    /// <summary>
    /// The temporary DH callback: is_export is nonzero for an export-restricted suite, keysize is
    /// the wanted prime size in bits, and the result is a DH pointer.
    /// </summary>
    public delegate IntPtr DH_TMP_CB(IntPtr ssl, int is_export, int keysize);

    public delegate int DO_CIPHER(
                    IntPtr ctx,
                    IntPtr outbuf,
                    [MarshalAs(UnmanagedType.LPStr)] string inbuf,
                    UInt32 inl);

    [StructLayout(LayoutKind.Sequential)]
    public struct DSA
    {
        /* This first variable is used to pickup errors where
         * a DSA is passed instead of of a EVP_PKEY */
        public int pad;
        public int version;
        public int write_params;
        public IntPtr p;
        public IntPtr q;        /* == 20 */
        public IntPtr g;
        public IntPtr pub_key;  /* y public key */
        public IntPtr priv_key; /* x private key */
        public IntPtr kinv;     /* Signing pre-calc */
        public IntPtr r;        /* Signing pre-calc */
        public int flags;
        /* Normally used to cache montgomery values */
        [MarshalAs(UnmanagedType.LPStr)]
        public string method_mont_p;
        /// <summary>
        /// Counts the holders of this DSA; each free call decrements it, and the memory is released
        /// when it reaches zero.
        /// </summary>
        public int references;
        public CRYPTO_EX_DATA ex_data;
        public IntPtr meth;
    }

    public delegate int DSA_BN_MOD_EXP(IntPtr dsa, IntPtr r, IntPtr a, IntPtr p, IntPtr m, IntPtr ctx, IntPtr m_ctx);
    public delegate int DSA_MOD_EXP(IntPtr dsa, IntPtr rr, IntPtr a1, IntPtr p1, IntPtr a2, IntPtr p2, IntPtr m, IntPtr ctx, IntPtr in_mont);
    /// <summary>
    /// kinvp and rp are ref so the setup can hand back the two precomputed BIGNUM pointers that
    /// fill DSA's kinv and r.
    /// </summary>
    public delegate int DSA_SIGN_SETUP(IntPtr dsa, IntPtr ctx_in, ref IntPtr kinvp, ref IntPtr rp);
    public delegate IntPtr DSA_DO_SIGN(string dgst, int dlen, IntPtr dsa);
    public delegate int DSA_DO_VERIFY(
                    [MarshalAs(UnmanagedType.LPStr)] string dgst,
                    int dgst_len,
                    IntPtr sig,
                    IntPtr dsa);
    public delegate int DSA_INIT(IntPtr dsa);
    public delegate int DSA_FINISH(IntPtr dsa);
    [StructLayout(LayoutKind.Sequential)]
    public struct DSA_METHOD
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string name;

        /* Methods here are optional, use default if null.
         * 'init' is called upon returning.*/
        public DSA_DO_SIGN dsa_do_sign;
        public DSA_SIGN_SETUP dsa_sign_setup;
        public DSA_DO_VERIFY dsa_do_verify;
        public DSA_MOD_EXP dsa_mod_exp;
        public DSA_BN_MOD_EXP bn_mod_exp;		/* If all of the above are null */
        public DSA_INIT init;				/* Called at new */
        public DSA_FINISH finish;			/* Called at free */
        public int flags;
        [MarshalAs(UnmanagedType.LPStr)]
        public string app_data;
    }

    /// <summary>
    /// r and s are BIGNUM pointers holding the two halves of a DSA signature.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DSA_SIG
    {
        public IntPtr r;
        public IntPtr s;
    }

    /// <summary>
    /// A node in a hash bucket's chain: data is the stored item and next the following node, zero
    /// at the end of the chain.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct lhash_node
    {
        public IntPtr data;
        public IntPtr next;
    }

    public delegate int A2I();
    public delegate int APP_VERIFY_CALLBACK();

    /// <summary>
    /// void (*fp)(void), the callback that SSL_CTX_callback_ctrl and SSL_callback_ctrl take.
    /// </summary>
    public delegate void FUNC();

    /// <summary>
    /// Opaque: only pointers to it are passed, as DEFAULT_VERIFY_CALLBACK does, so it has no members.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct X509_STORE_CTX
    {
    }
} // namespace

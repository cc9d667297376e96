using System;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel.LA
{
    /// <summary>
    /// Householder reduction of a Hermitian matrix to a real symmetric tridiagonal one, A = Q·T·Q^H.
    /// </summary>
    public static class htridiagonal
    {
        /// <summary>
        /// Reduces the Hermitian n×n a (only its upper triangle is read when isupper, else the
        /// lower one) to T: d gets the n diagonal values, e the n-1 off-diagonal ones. Reflector k
        /// is H = I - tau[k]·v·v^H on indices k+1..n-1, v[0] = 1 and v[1..] kept in a[k+2.., k].
        /// </summary>
        public static void hmatrixtd(ref AP.Complex[,] a, int n, bool isupper, ref AP.Complex[] tau, ref double[] d, ref double[] e)
        {
            Complex[,] A = new Complex[n, n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                    A[i, j] = (isupper ? i <= j : i >= j) ? new Complex(a[i, j].x, a[i, j].y) : new Complex(a[j, i].x, -a[j, i].y);
            for (int i = 0; i < n; i++)
                A[i, i].dImag = 0;

            tau = new AP.Complex[Math.Max(n - 1, 0)];
            e = new double[Math.Max(n - 1, 0)];
            d = new double[n];
            for (int k = 0; k < n - 1; k++)
            {
                int m = n - k - 1;
                Complex alpha = A[k + 1, k];
                double xnorm2 = 0;
                for (int i = k + 2; i < n; i++)
                    xnorm2 += Complex.power(A[i, k]);
                Complex[] v = new Complex[m];
                v[0] = new Complex(1, 0);
                Complex t = new Complex(0, 0);
                double beta = alpha.dReal;
                if (xnorm2 > 0 || alpha.dImag != 0)
                {
                    // H^H·x = beta·e1 with beta real
                    beta = -Math.Sqrt(Complex.power(alpha) + xnorm2) * (alpha.dReal >= 0 ? 1 : -1);
                    t = (beta - alpha) / beta;
                    for (int i = 1; i < m; i++)
                        v[i] = A[k + 1 + i, k] / (alpha - beta);
                }
                // Trailing block B <- H^H·B·H
                Complex[] w = new Complex[m];
                for (int i = 0; i < m; i++)
                {
                    w[i] = new Complex(0, 0);
                    for (int j = 0; j < m; j++)
                        w[i] = w[i] + A[k + 1 + i, k + 1 + j] * v[j];
                }
                for (int i = 0; i < m; i++)
                    for (int j = 0; j < m; j++)
                        A[k + 1 + i, k + 1 + j] = A[k + 1 + i, k + 1 + j] - t * w[i] * Complex.conj(v[j]);
                for (int j = 0; j < m; j++)
                {
                    w[j] = new Complex(0, 0);
                    for (int i = 0; i < m; i++)
                        w[j] = w[j] + Complex.conj(v[i]) * A[k + 1 + i, k + 1 + j];
                }
                for (int i = 0; i < m; i++)
                    for (int j = 0; j < m; j++)
                        A[k + 1 + i, k + 1 + j] = A[k + 1 + i, k + 1 + j] - Complex.conj(t) * v[i] * w[j];

                d[k] = A[k, k].dReal;
                e[k] = beta;
                tau[k].x = t.dReal;
                tau[k].y = t.dImag;
                for (int i = 1; i < m; i++)
                {
                    a[k + 1 + i, k].x = v[i].dReal;
                    a[k + 1 + i, k].y = v[i].dImag;
                }
            }
            if (n > 0)
                d[n - 1] = A[n - 1, n - 1].dReal;
        }

        /// <summary>
        /// Forms the n×n unitary Q of hmatrixtd from the reflectors it left in a and tau.
        /// </summary>
        public static void hmatrixtdunpackq(ref AP.Complex[,] a, int n, bool isupper, ref AP.Complex[] tau, ref AP.Complex[,] q)
        {
            Complex[,] Q = new Complex[n, n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                    Q[i, j] = new Complex(i == j ? 1 : 0, 0);

            // Q = H(0)·H(1)···H(n-2), each applied on the right to columns k+1..n-1
            for (int k = 0; k < n - 1; k++)
            {
                int m = n - k - 1;
                Complex t = new Complex(tau[k].x, tau[k].y);
                Complex[] v = new Complex[m];
                v[0] = new Complex(1, 0);
                for (int i = 1; i < m; i++)
                    v[i] = new Complex(a[k + 1 + i, k].x, a[k + 1 + i, k].y);
                for (int r = 0; r < n; r++)
                {
                    Complex s = new Complex(0, 0);
                    for (int j = 0; j < m; j++)
                        s = s + Q[r, k + 1 + j] * v[j];
                    for (int j = 0; j < m; j++)
                        Q[r, k + 1 + j] = Q[r, k + 1 + j] - t * s * Complex.conj(v[j]);
                }
            }

            q = new AP.Complex[n, n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                {
                    q[i, j].x = Q[i, j].dReal;
                    q[i, j].y = Q[i, j].dImag;
                }
        }
    }
}

using System;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel.MatrixMath
{
    /// <summary>
    /// Eigenvalues and eigenvectors of a real symmetric tridiagonal matrix.
    /// </summary>
    public static class tdevd
    {
        /// <summary>
        /// d (n diagonal values) gets the eigenvalues in ascending order; e holds the n-1
        /// off-diagonal values. With zneeded 2, column k of z is the eigenvector of d[k]; with 0
        /// z is left alone. Returns false when the Jacobi iteration does not converge.
        /// </summary>
        public static bool smatrixtdevd(ref double[] d, double[] e, int n, int zneeded, ref double[,] z)
        {
            // Jacobi works on 1-based arrays
            double[,] a = new double[n + 1, n + 1];
            double[,] v = new double[n + 1, n + 1];
            double[] w = new double[n + 1];
            int nrot;
            for (int i = 0; i < n; i++)
            {
                a[i + 1, i + 1] = d[i];
                if (i < n - 1)
                    a[i + 1, i + 2] = a[i + 2, i + 1] = e[i];
            }
            if (!ClassChannelModel.Jacobi(a, n, w, v, out nrot))
                return false;

            int[] order = new int[n];
            for (int i = 0; i < n; i++)
                order[i] = i + 1;
            Array.Sort(order, (p, q) => w[p].CompareTo(w[q]));

            for (int k = 0; k < n; k++)
                d[k] = w[order[k]];
            if (zneeded == 2)
            {
                z = new double[n, n];
                for (int i = 0; i < n; i++)
                    for (int k = 0; k < n; k++)
                        z[i, k] = v[i + 1, order[k]];
            }
            return true;
        }
    }
}

/*
 * An internal class with only an empty parameterless constructor; it holds no state and does
 * nothing.
 */
using MahApps.Metro.Controls;
using Microsoft.Win32;
using PrintService;
using PrintService.Model;
using PrintServiceV2;
using PrintServiceV2.Graphic;
using System.Media;

namespace PrintServiceV2.Graphic
{
    class ReceiptPreview
    {
        public ReceiptPreview()
        {

        }
    }
}

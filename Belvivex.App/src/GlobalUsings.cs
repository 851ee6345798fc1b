// The message box of the program is Forms/Common/FrmCustomMessageBox; the code calls it CustomMessageBox.
global using CustomMessageBox = Belvivex.App.Forms.Common.FrmCustomMessageBox;

/*
 * WPF start window with a menu of two entries, each opening a modal Windows Forms dialog: system
 * settings, or single-machine data backup and restore. An exception thrown while creating or
 * showing either dialog is caught and shown in a message box, so the window stays open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AutoScale.Forms;

namespace AutoScale
{
    /// <summary>
    /// 启动界面：菜单打开系统参数设置与单机数据备份还原。
    /// 各启动XAML以本类为根元素，WPF不允许以XAML定义的类为根，故界面在代码中建立。
    /// </summary>
    public class MainWindow : Window
    {
        public MainWindow()
        {
            Menu menu = new Menu { VerticalAlignment = VerticalAlignment.Top };
            menu.Items.Add(NewMenuItem("MenuSystemConfig", SystemConfig_Click));
            menu.Items.Add(NewMenuItem("MenuDataBackAndRestore", DataBackAndRestore_Click));
            this.Content = menu;
            this.Width = 800;
            this.Height = 450;
        }

        /// <summary>
        /// 菜单文字取自当前语言的资源字典
        /// </summary>
        private MenuItem NewMenuItem(string resourceKey, RoutedEventHandler click)
        {
            MenuItem item = new MenuItem();
            // This is a resource reference, not a fixed string, so the header follows whichever
            // dictionary defines the key and changes when that dictionary is replaced. If the key
            // is missing, the header stays empty.
            item.SetResourceReference(HeaderedItemsControl.HeaderProperty, resourceKey);
            item.Click += click;
            return item;
        }

        private void SystemConfig_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ShowDialog blocks this handler until the dialog closes, so errors from the
                // dialog's constructor or its display reach the catch below.
                new frm_SystemConfig().ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void DataBackAndRestore_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                new frm_SYS_PCDataBackAndRestore().ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}

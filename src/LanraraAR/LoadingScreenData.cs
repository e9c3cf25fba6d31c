/*
 * Serializable appearance settings for the loading screen, alerts, desktop view, auto-scan prompt
 * and scan button, each with a default value. All values except two bool flags are strings. Sizes,
 * scales, colors and coordinates therefore keep their units and formats inside the text, such as
 * "200px", "50%" or "#F7A400". Nothing here parses or checks them.
 */
using UnityEngine;

namespace LanraraAR
{
    [System.Serializable]
    public class LoadingScreenData
    {
        /// <summary>
        /// The logo path is relative, and its width and height carry a px unit.
        /// </summary>
        [SerializeField]
        public string logo_src = "images/lanrara_logo.png";

        [SerializeField]
        public string logo_width = "200px";

        [SerializeField]
        public string logo_height = "200px";

        /// <summary>
        /// Ring scales are decimal fractions written as text. The dot ring default of 0.30 is a
        /// little smaller than the outer ring's 0.36.
        /// </summary>
        [SerializeField]
        public string progress_dot_ring_scale = "0.30";

        [SerializeField]
        public string progress_dot_ring_color = "#F7A400";

        [SerializeField]
        public string progress_ring_scale = "0.36";

        [SerializeField]
        public string progress_ring_color = "#F7A400";

        /// <summary>
        /// The line width has no unit suffix, unlike the logo sizes.
        /// </summary>
        [SerializeField]
        public string progress_ring_line_width = "5";

        [SerializeField]
        public string loading_progress_type = "default";

        /// <summary>
        /// Every alert styling and text field defaults to an empty string rather than to a built-in
        /// style.
        /// </summary>
        [SerializeField]
        public string alert_border_color = "";

        [SerializeField]
        public string alert_border_radius = "";

        [SerializeField]
        public string alert_border_width = "";

        [SerializeField]
        public string alert_background_color = "";

        [SerializeField]
        public string alert_message_text_color = "";

        [SerializeField]
        public string alert_button_color = "";

        [SerializeField]
        public string alert_button_text_color = "";

        [SerializeField]
        public string alert_button_height = "";

        [SerializeField]
        public string alert_button_border_radius = "";

        [SerializeField]
        public string alert_box_font_size = "";

        [SerializeField]
        public string alert_box_height = "";

        [SerializeField]
        public string alert_box_width = "";

        /// <summary>
        /// The camera and motion permission prompts each pair a message with its button label.
        /// </summary>
        [SerializeField]
        public string alert_camera_permission_text = "";

        [SerializeField]
        public string alert_camera_permission_button_text = "";

        [SerializeField]
        public string alert_motion_permission_text = "";

        [SerializeField]
        public string alert_motion_permission_button_text = "";

        /// <summary>
        /// General UI colors use hex notation, while the auto-scan and scan-button colors further
        /// down use color names.
        /// </summary>
        [SerializeField]
        public string ui_background_color = "#FFFFFF";

        [SerializeField]
        public string ui_text_color = "#552323";

        [SerializeField]
        public string ui_portrait_text = "This experience is optimized for portrait display";

        /// <summary>
        /// The desktop logo defaults to the same image as the loading logo, but at 150px instead of
        /// 200px.
        /// </summary>
        [SerializeField]
        public string desktop_logo_src = "images/lanrara_logo.png";

        [SerializeField]
        public string desktop_logo_width = "150px";

        [SerializeField]
        public string desktop_logo_height = "150px";

        [SerializeField]
        public string issue_img_src = "images/test_issue_img.png";

        [SerializeField]
        public string issue_img_width = "116px";

        [SerializeField]
        public string issue_img_height = "116px";

        /// <summary>
        /// This is the first of the two bool fields, and it defaults to true.
        /// </summary>
        [SerializeField]
        public bool showGuideView = true;

        /// <summary>
        /// Unlike its neighbours, this name keeps a leading underscore, so anything that matches
        /// fields by name must use it as written.
        /// </summary>
        [SerializeField]
        public string _trackingAnimURL = "";

        /// <summary>
        /// Three instruction strings: the default prompt, the text shown while detecting, and the
        /// idle text.
        /// </summary>
        [SerializeField]
        public string auto_scan_instruction = "Find a marker to scan...";

        [SerializeField]
        public string auto_scan_instruction_detect = "Marker detecting...";

        [SerializeField]
        public string auto_scan_instruction_idle = "Shake your phone to start detection";

        [SerializeField]
        public string auto_scan_instruction_text_color = "orange";

        /// <summary>
        /// These style fields mirror CSS property names and values, defaulting to absolute
        /// positioning at 50% left and 90% top.
        /// </summary>
        [SerializeField]
        public string auto_scan_style_display = "block";

        [SerializeField]
        public string auto_scan_style_position = "absolute";

        [SerializeField]
        public string auto_scan_style_top = "90%";

        [SerializeField]
        public string auto_scan_style_left = "50%";

        /// <summary>
        /// The translate value includes its own parentheses, and the z-index is a number held as
        /// text.
        /// </summary>
        [SerializeField]
        public string auto_scan_style_transform_translate = "(-50%, -50%)";

        [SerializeField]
        public string auto_scan_style_z_index = "10000";

        [SerializeField]
        public string auto_scan_style_width = "auto";

        [SerializeField]
        public string auto_scan_style_height = "auto";

        [SerializeField]
        public string auto_scan_text_align = "center";

        [SerializeField]
        public string scan_button_display = "block";

        [SerializeField]
        public string scan_btn_height = "100px";

        [SerializeField]
        public string scan_btn_width = "100px";

        /// <summary>
        /// Image sizes are bare numbers, while the button sizes above carry px.
        /// </summary>
        [SerializeField]
        public string scan_btn_img_height = "50";

        [SerializeField]
        public string scan_btn_img_width = "50";

        [SerializeField]
        public string scan_btn_img_src = "images/user_scan-btn-image_here.png";

        /// <summary>
        /// The -25 offsets are half of the default 50 image width and height.
        /// </summary>
        [SerializeField]
        public string scan_btn_img_transform_trsnslate = "(-25, -25)";

        [SerializeField]
        public string scan_btn_img_x_coordinate = "50%";

        [SerializeField]
        public string scan_btn_img_y_coordinate = "50%";

        [SerializeField]
        public string scan_btn_instruction = "Tap to scan";

        [SerializeField]
        public string scan_btn_instruction_color = "white";

        [SerializeField]
        public string scan_btn_progress_bar_color = "blue";

        /// <summary>
        /// The progress bar center defaults to 50,50 with a radius of 35, the same radius as the
        /// progress circle below.
        /// </summary>
        [SerializeField]
        public string scan_btn_progress_bar_cx_coordinate = "50";

        [SerializeField]
        public string scan_btn_progress_bar_cy_coordinate = "50";

        [SerializeField]
        public string scan_btn_progress_bar_radius = "35";

        /// <summary>
        /// Rotation is split into three strings that default to -90, 50 and 50.
        /// </summary>
        [SerializeField]
        public string scan_btn_progress_bar_rotate_x = "-90";

        [SerializeField]
        public string scan_btn_progress_bar_rotate_y = "50";

        [SerializeField]
        public string scan_btn_progress_bar_rotate_z = "50";

        [SerializeField]
        public string scan_btn_progress_circle_cx_coordinate = "50%";

        [SerializeField]
        public string scan_btn_progress_circle_cy_coordinate = "50%";

        [SerializeField]
        public string scan_btn_progress_circle_radius = "35";

        [SerializeField]
        public string scan_btn_progress_circle_style_fill = "none";

        [SerializeField]
        public string scan_btn_progress_circle_style_stroke = "cyan";

        [SerializeField]
        public string scan_btn_progress_circle_style_stroke_width = "6";

        /// <summary>
        /// This is the second bool field, and it also defaults to true.
        /// </summary>
        [SerializeField]
        public bool ios_camera_permission = true;

        [SerializeField]
        public string auto_scan_instruction_idle_on_desktop = "Reload to detect a marker";
    }
}

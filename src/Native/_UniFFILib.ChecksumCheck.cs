/*
 * Checks that the loaded native library exposes the same API these C# bindings were generated for,
 * one exported item at a time. Each uniffi_nv_core_checksum_* call returns the checksum the
 * library holds for one free function, object method or constructor, and the result is compared
 * with a constant fixed in this code. A mismatch means the two sides disagree about that item's
 * signature. The first mismatch throws UniffiContractChecksumException naming the item, the
 * expected constant and the value returned. The checks keep no state, and returning normally is
 * the only sign that every entry matched.
 */
#pragma warning disable 105
#pragma warning restore 105

namespace Jalrivio.Native {
    static partial class _UniFFILib {
        /// <summary>
        /// Takes no arguments and caches nothing, so every call queries the library again from the
        /// first check onward. Having no access modifier, it is private to _UniFFILib, so only code
        /// in the class's other partial declarations can run it. The checks run strictly in
        /// sequence and the first mismatch throws, so the exception only ever describes the
        /// earliest item that differs.
        /// </summary>
        static void uniffiCheckApiChecksums() {
            // Free functions are checked first. The native call's result is compared with the
            // constant fixed when these bindings were generated. A library whose core_version
            // export was built from a different definition returns another value and stops the
            // whole method here.
            if (uniffi_nv_core_checksum_func_core_version() != 43626) {
                        // On mismatch the checksum function is called a second time to build the
                        // message, so the reported number comes from that second call. Example: if
                        // both calls return 43627, the test 43627 != 43626 holds and the message
                        // ends with library returned `43627`.
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_core_version` checksum `43626`, library returned `" + uniffi_nv_core_checksum_func_core_version() + "`");
                    }
            // Reached only when core_version matched. Because the checks are sequential, a failure
            // above hides any mismatch from here down.
            if (uniffi_nv_core_checksum_func_list_marker() != 12893) {
                        // The symbol name is repeated verbatim inside backticks, so the failing
                        // entry can be matched character for character against the native export
                        // it names.
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_list_marker` checksum `12893`, library returned `" + uniffi_nv_core_checksum_func_list_marker() + "`");
                    }
            // Each check stands alone. Passing list_marker says nothing about page_content, whose
            // expected value exists only in this literal.
            if (uniffi_nv_core_checksum_func_page_content() != 10309) {
                        // String concatenation turns the returned checksum into decimal text
                        // through its ToString, so the message prints it in the same form as the
                        // expected literal beside it.
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_page_content` checksum `10309`, library returned `" + uniffi_nv_core_checksum_func_page_content() + "`");
                    }
            // Equality is the only test. A value one above or below 60389 fails as surely as a
            // distant one, and no range or closeness is considered.
            if (uniffi_nv_core_checksum_func_page_format_version() != 60389) {
                        // Example: if both calls return 60000, then 60000 != 60389 holds and the
                        // text reads checksum `60389`, library returned `60000`.
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_page_format_version` checksum `60389`, library returned `" + uniffi_nv_core_checksum_func_page_format_version() + "`");
                    }
            // The expected 4142 has four digits and the others mostly five. The width of a literal
            // has no effect, since only exact equality is tested.
            if (uniffi_nv_core_checksum_func_page_markdown() != 4142) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_page_markdown` checksum `4142`, library returned `" + uniffi_nv_core_checksum_func_page_markdown() + "`");
                    }
            // read_page is verified even if the program never calls it. The method covers the
            // whole exported surface, not just the entries a given caller uses.
            if (uniffi_nv_core_checksum_func_read_page() != 6139) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_read_page` checksum `6139`, library returned `" + uniffi_nv_core_checksum_func_read_page() + "`");
                    }
            // sanitize_page follows read_page. A mismatch here means read_page and every entry
            // above it already matched.
            if (uniffi_nv_core_checksum_func_sanitize_page() != 61594) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_sanitize_page` checksum `61594`, library returned `" + uniffi_nv_core_checksum_func_sanitize_page() + "`");
                    }
            // new_box_id is checked the same way as the page functions. The comparison looks only
            // at the checksum, never at what the function returns when called.
            if (uniffi_nv_core_checksum_func_new_box_id() != 12519) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_new_box_id` checksum `12519`, library returned `" + uniffi_nv_core_checksum_func_new_box_id() + "`");
                    }
            // The three line_drop_ checks run back to back. If gap passes and gutter fails, the
            // exception names gutter and pick is never queried.
            if (uniffi_nv_core_checksum_func_line_drop_gap() != 18995) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_line_drop_gap` checksum `18995`, library returned `" + uniffi_nv_core_checksum_func_line_drop_gap() + "`");
                    }
            // Reached only after line_drop_gap matched 18995. This entry still has its own
            // expected value and is compared only against it.
            if (uniffi_nv_core_checksum_func_line_drop_gutter() != 25335) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_line_drop_gutter` checksum `25335`, library returned `" + uniffi_nv_core_checksum_func_line_drop_gutter() + "`");
                    }
            // Last of the line_drop_ group. Passing it means all three matched in order.
            if (uniffi_nv_core_checksum_func_line_drop_pick() != 42438) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_line_drop_pick` checksum `42438`, library returned `" + uniffi_nv_core_checksum_func_line_drop_pick() + "`");
                    }
            // merge_block_slices is compared against 7031 alone. No other entry's result feeds
            // into this test.
            if (uniffi_nv_core_checksum_func_merge_block_slices() != 7031) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_merge_block_slices` checksum `7031`, library returned `" + uniffi_nv_core_checksum_func_merge_block_slices() + "`");
                    }
            // The ink_outline_ free functions (ops, svg, triangles) are verified one symbol at a
            // time. A match for ops says nothing about the other two.
            if (uniffi_nv_core_checksum_func_ink_outline_ops() != 54925) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_ink_outline_ops` checksum `54925`, library returned `" + uniffi_nv_core_checksum_func_ink_outline_ops() + "`");
                    }
            // Example: if ink_outline_ops passed and this call returns 60931, the test 60931 !=
            // 60930 holds and the exception names ink_outline_svg, leaving ink_outline_triangles
            // unchecked.
            if (uniffi_nv_core_checksum_func_ink_outline_svg() != 60930) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_ink_outline_svg` checksum `60930`, library returned `" + uniffi_nv_core_checksum_func_ink_outline_svg() + "`");
                    }
            // Completes the ink_outline_ trio. From here the free functions move on to ink reading
            // and drawing entries.
            if (uniffi_nv_core_checksum_func_ink_outline_triangles() != 5249) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_ink_outline_triangles` checksum `5249`, library returned `" + uniffi_nv_core_checksum_func_ink_outline_triangles() + "`");
                    }
            // read_ink gets the same exact-equality test against 22843 as every other entry.
            if (uniffi_nv_core_checksum_func_read_ink() != 22843) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_read_ink` checksum `22843`, library returned `" + uniffi_nv_core_checksum_func_read_ink() + "`");
                    }
            // ink_blob_draw_item is a separate export from the inkpagemodel draw_list method
            // checked further down. Each symbol carries its own constant.
            if (uniffi_nv_core_checksum_func_ink_blob_draw_item() != 64068) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_ink_blob_draw_item` checksum `64068`, library returned `" + uniffi_nv_core_checksum_func_ink_blob_draw_item() + "`");
                    }
            // ink_clip_bounds and ink_clip_draw_items are adjacent but independent. A mismatch in
            // bounds stops the method before draw_items is queried.
            if (uniffi_nv_core_checksum_func_ink_clip_bounds() != 25980) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_ink_clip_bounds` checksum `25980`, library returned `" + uniffi_nv_core_checksum_func_ink_clip_bounds() + "`");
                    }
            // The expected 386 is compared exactly like the five-digit constants. A returned 3860
            // or 38 would fail just the same.
            if (uniffi_nv_core_checksum_func_ink_clip_draw_items() != 386) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_ink_clip_draw_items` checksum `386`, library returned `" + uniffi_nv_core_checksum_func_ink_clip_draw_items() + "`");
                    }
            // ink_display_color is checked before the drag and handle functions. The order only
            // decides which mismatch gets reported first when several exist.
            if (uniffi_nv_core_checksum_func_ink_display_color() != 5734) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_ink_display_color` checksum `5734`, library returned `" + uniffi_nv_core_checksum_func_ink_display_color() + "`");
                    }
            // ink_drag_matrix is compared with 6948. Only the checksum export is touched; the
            // function itself is not called.
            if (uniffi_nv_core_checksum_func_ink_drag_matrix() != 6948) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_ink_drag_matrix` checksum `6948`, library returned `" + uniffi_nv_core_checksum_func_ink_drag_matrix() + "`");
                    }
            // ink_handle_at and ink_handle_position are distinct symbols with distinct constants
            // (34289 and 10677), so each is verified separately.
            if (uniffi_nv_core_checksum_func_ink_handle_at() != 34289) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_ink_handle_at` checksum `34289`, library returned `" + uniffi_nv_core_checksum_func_ink_handle_at() + "`");
                    }
            // Reached only after ink_handle_at matched. A mismatch here is reported under the
            // ink_handle_position name alone.
            if (uniffi_nv_core_checksum_func_ink_handle_position() != 10677) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_ink_handle_position` checksum `10677`, library returned `" + uniffi_nv_core_checksum_func_ink_handle_position() + "`");
                    }
            // Last ink-related free function. Passing it means every ink free-function entry
            // listed above matched its constant.
            if (uniffi_nv_core_checksum_func_ink_transformed_frame() != 58291) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_ink_transformed_frame` checksum `58291`, library returned `" + uniffi_nv_core_checksum_func_ink_transformed_frame() + "`");
                    }
            // markdown_to_content_json is verified independently of the page_markdown entry above.
            // The two exports have unrelated constants.
            if (uniffi_nv_core_checksum_func_markdown_to_content_json() != 17537) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_markdown_to_content_json` checksum `17537`, library returned `" + uniffi_nv_core_checksum_func_markdown_to_content_json() + "`");
                    }
            // split_markdown_title is compared with 4338. Its check runs only if the markdown
            // conversion entry just above matched.
            if (uniffi_nv_core_checksum_func_split_markdown_title() != 4338) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_split_markdown_title` checksum `4338`, library returned `" + uniffi_nv_core_checksum_func_split_markdown_title() + "`");
                    }
            // preview_occurrences and first_occurrence further down are separate exports, each
            // held to its own value.
            if (uniffi_nv_core_checksum_func_preview_occurrences() != 40692) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_preview_occurrences` checksum `40692`, library returned `" + uniffi_nv_core_checksum_func_preview_occurrences() + "`");
                    }
            // step_after is compared with 2355. Any other returned value throws before the
            // id-generating functions are checked.
            if (uniffi_nv_core_checksum_func_step_after() != 2355) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_step_after` checksum `2355`, library returned `" + uniffi_nv_core_checksum_func_step_after() + "`");
                    }
            // new_comment_thread_id is one of several id-producing exports (new_box_id,
            // new_task_id, and taskcallbacks_new_id later). Each has its own checksum and is
            // checked on its own.
            if (uniffi_nv_core_checksum_func_new_comment_thread_id() != 50297) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_new_comment_thread_id` checksum `50297`, library returned `" + uniffi_nv_core_checksum_func_new_comment_thread_id() + "`");
                    }
            // parse_snippet is tested against 52661. The literal is the only record of the
            // expected value in this code.
            if (uniffi_nv_core_checksum_func_parse_snippet() != 52661) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_parse_snippet` checksum `52661`, library returned `" + uniffi_nv_core_checksum_func_parse_snippet() + "`");
                    }
            // describe_recurrence is compared with 64074, one of the higher constants here. Only
            // exact equality is tested, so its size is irrelevant.
            if (uniffi_nv_core_checksum_func_describe_recurrence() != 64074) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_describe_recurrence` checksum `64074`, library returned `" + uniffi_nv_core_checksum_func_describe_recurrence() + "`");
                    }
            // first_occurrence is checked after describe_recurrence. A mismatch here means both
            // recurrence-related entries above matched.
            if (uniffi_nv_core_checksum_func_first_occurrence() != 2626) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_first_occurrence` checksum `2626`, library returned `" + uniffi_nv_core_checksum_func_first_occurrence() + "`");
                    }
            // parse_quick_add is compared with 35149. On mismatch the message again comes from a
            // second native call.
            if (uniffi_nv_core_checksum_func_parse_quick_add() != 35149) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_parse_quick_add` checksum `35149`, library returned `" + uniffi_nv_core_checksum_func_parse_quick_add() + "`");
                    }
            // resolve_member and resolve_team are neighbouring but independent checks with
            // constants 42462 and 51390.
            if (uniffi_nv_core_checksum_func_resolve_member() != 42462) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_resolve_member` checksum `42462`, library returned `" + uniffi_nv_core_checksum_func_resolve_member() + "`");
                    }
            // Example: if this returns 51391, then 51391 != 51390 holds and the exception names
            // resolve_team, even though resolve_member just passed.
            if (uniffi_nv_core_checksum_func_resolve_team() != 51390) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_resolve_team` checksum `51390`, library returned `" + uniffi_nv_core_checksum_func_resolve_team() + "`");
                    }
            // read_task_clip is a free function. The task clipboard method on the core object,
            // checked later, is a different symbol with its own constant.
            if (uniffi_nv_core_checksum_func_read_task_clip() != 39536) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_read_task_clip` checksum `39536`, library returned `" + uniffi_nv_core_checksum_func_read_task_clip() + "`");
                    }
            // new_task_id is compared with 23598. It is distinct from taskcallbacks_new_id checked
            // near the end.
            if (uniffi_nv_core_checksum_func_new_task_id() != 23598) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_new_task_id` checksum `23598`, library returned `" + uniffi_nv_core_checksum_func_new_task_id() + "`");
                    }
            // drop_index is compared with 46586 before the final free function is checked.
            if (uniffi_nv_core_checksum_func_drop_index() != 46586) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_drop_index` checksum `46586`, library returned `" + uniffi_nv_core_checksum_func_drop_index() + "`");
                    }
            // Last free-function check. Once it passes, every free-function entry above has
            // matched.
            if (uniffi_nv_core_checksum_func_position_at() != 37840) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_func_position_at` checksum `37840`, library returned `" + uniffi_nv_core_checksum_func_position_at() + "`");
                    }
            // Methods of the object behind the method_core_ symbols start here. They are verified
            // the same way as the free functions, one native query and one literal per method.
            if (uniffi_nv_core_checksum_method_core_calendar_feed_enabled() != 38278) {
                        // The message template says "expected function" for methods and
                        // constructors as well. The wording is fixed text and does not mean the
                        // entry is a free function.
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_calendar_feed_enabled` checksum `38278`, library returned `" + uniffi_nv_core_checksum_method_core_calendar_feed_enabled() + "`");
                    }
            // change_password is compared with 33901. The check only reads the checksum and never
            // invokes the method.
            if (uniffi_nv_core_checksum_method_core_change_password() != 33901) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_change_password` checksum `33901`, library returned `" + uniffi_nv_core_checksum_method_core_change_password() + "`");
                    }
            // clear_quiet_hours, quiet_hours and set_quiet_hours are three separate entries spread
            // through this list. Each is compared with its own value (56592, 6869, 63349).
            if (uniffi_nv_core_checksum_method_core_clear_quiet_hours() != 56592) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_clear_quiet_hours` checksum `56592`, library returned `" + uniffi_nv_core_checksum_method_core_clear_quiet_hours() + "`");
                    }
            // connected_apps and disconnect_app are checked at different points. A mismatch in
            // either stops the method at that point.
            if (uniffi_nv_core_checksum_method_core_connected_apps() != 45574) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_connected_apps` checksum `45574`, library returned `" + uniffi_nv_core_checksum_method_core_connected_apps() + "`");
                    }
            // disable_calendar_feed is one of three calendar feed entries, alongside
            // calendar_feed_enabled above and reset_calendar_feed below. Each is verified on its
            // own.
            if (uniffi_nv_core_checksum_method_core_disable_calendar_feed() != 58885) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_disable_calendar_feed` checksum `58885`, library returned `" + uniffi_nv_core_checksum_method_core_disable_calendar_feed() + "`");
                    }
            // disconnect_app is compared with 20044. Reached only if every entry above matched.
            if (uniffi_nv_core_checksum_method_core_disconnect_app() != 20044) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_disconnect_app` checksum `20044`, library returned `" + uniffi_nv_core_checksum_method_core_disconnect_app() + "`");
                    }
            // export_my_data and export_workspace are distinct methods with constants 8408 and
            // 53903. Matching one implies nothing about the other.
            if (uniffi_nv_core_checksum_method_core_export_my_data() != 8408) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_export_my_data` checksum `8408`, library returned `" + uniffi_nv_core_checksum_method_core_export_my_data() + "`");
                    }
            // Example: if both calls return 53904, the exception text ends with checksum `53903`,
            // library returned `53904` and names export_workspace.
            if (uniffi_nv_core_checksum_method_core_export_workspace() != 53903) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_export_workspace` checksum `53903`, library returned `" + uniffi_nv_core_checksum_method_core_export_workspace() + "`");
                    }
            // import_workspace is checked right after its export counterpart but against an
            // unrelated constant, 7545.
            if (uniffi_nv_core_checksum_method_core_import_workspace() != 7545) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_import_workspace` checksum `7545`, library returned `" + uniffi_nv_core_checksum_method_core_import_workspace() + "`");
                    }
            // notification_settings is compared with 14024. update_notification_settings further
            // down has its own constant, 39207.
            if (uniffi_nv_core_checksum_method_core_notification_settings() != 14024) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_notification_settings` checksum `14024`, library returned `" + uniffi_nv_core_checksum_method_core_notification_settings() + "`");
                    }
            // profile and update_profile are separate entries (16256 and 2872), each tested for
            // exact equality.
            if (uniffi_nv_core_checksum_method_core_profile() != 16256) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_profile` checksum `16256`, library returned `" + uniffi_nv_core_checksum_method_core_profile() + "`");
                    }
            // quiet_hours is compared with 6869. It sits between profile and report_client_error
            // only because of the order written here.
            if (uniffi_nv_core_checksum_method_core_quiet_hours() != 6869) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_quiet_hours` checksum `6869`, library returned `" + uniffi_nv_core_checksum_method_core_quiet_hours() + "`");
                    }
            // report_client_error is compared with 28691. A mismatch here is reported before any
            // later settings entry is queried.
            if (uniffi_nv_core_checksum_method_core_report_client_error() != 28691) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_report_client_error` checksum `28691`, library returned `" + uniffi_nv_core_checksum_method_core_report_client_error() + "`");
                    }
            // resend_verification is checked against 26667.
            if (uniffi_nv_core_checksum_method_core_resend_verification() != 26667) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_resend_verification` checksum `26667`, library returned `" + uniffi_nv_core_checksum_method_core_resend_verification() + "`");
                    }
            // reset_calendar_feed completes the calendar feed entries. Passing it means enabled,
            // disable and reset all matched.
            if (uniffi_nv_core_checksum_method_core_reset_calendar_feed() != 20275) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_reset_calendar_feed` checksum `20275`, library returned `" + uniffi_nv_core_checksum_method_core_reset_calendar_feed() + "`");
                    }
            // send_feedback and send_test_notification are adjacent, independent checks.
            if (uniffi_nv_core_checksum_method_core_send_feedback() != 2695) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_send_feedback` checksum `2695`, library returned `" + uniffi_nv_core_checksum_method_core_send_feedback() + "`");
                    }
            // send_test_notification is compared with 22604.
            if (uniffi_nv_core_checksum_method_core_send_test_notification() != 22604) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_send_test_notification` checksum `22604`, library returned `" + uniffi_nv_core_checksum_method_core_send_test_notification() + "`");
                    }
            // set_quiet_hours is compared with 63349. Together with clear_quiet_hours and
            // quiet_hours, all three quiet-hours entries have now been checked.
            if (uniffi_nv_core_checksum_method_core_set_quiet_hours() != 63349) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_quiet_hours` checksum `63349`, library returned `" + uniffi_nv_core_checksum_method_core_set_quiet_hours() + "`");
                    }
            // update_notification_settings has its own value, unrelated to the 14024 used for
            // notification_settings.
            if (uniffi_nv_core_checksum_method_core_update_notification_settings() != 39207) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_update_notification_settings` checksum `39207`, library returned `" + uniffi_nv_core_checksum_method_core_update_notification_settings() + "`");
                    }
            // update_profile is compared with 2872. A returned 2873 would fail as surely as 60000.
            if (uniffi_nv_core_checksum_method_core_update_profile() != 2872) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_update_profile` checksum `2872`, library returned `" + uniffi_nv_core_checksum_method_core_update_profile() + "`");
                    }
            // is_server_admin and server_admin_stats are checked in turn with constants 17266 and
            // 63812.
            if (uniffi_nv_core_checksum_method_core_is_server_admin() != 17266) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_is_server_admin` checksum `17266`, library returned `" + uniffi_nv_core_checksum_method_core_is_server_admin() + "`");
                    }
            // Example: if both calls return 63800, the test 63800 != 63812 holds and the message
            // names server_admin_stats.
            if (uniffi_nv_core_checksum_method_core_server_admin_stats() != 63812) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_server_admin_stats` checksum `63812`, library returned `" + uniffi_nv_core_checksum_method_core_server_admin_stats() + "`");
                    }
            // The cached_ entries (page_document, tasks, tree, workspaces) are separate symbols
            // from their non-cached counterparts checked below. Each pair has two different
            // constants.
            if (uniffi_nv_core_checksum_method_core_cached_page_document() != 27298) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_cached_page_document` checksum `27298`, library returned `" + uniffi_nv_core_checksum_method_core_cached_page_document() + "`");
                    }
            // cached_tasks is compared with 37885. The method tasks, checked later, uses 18898.
            if (uniffi_nv_core_checksum_method_core_cached_tasks() != 37885) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_cached_tasks` checksum `37885`, library returned `" + uniffi_nv_core_checksum_method_core_cached_tasks() + "`");
                    }
            // cached_tree is compared with 37638, while tree uses 43049. The two are never
            // compared with each other.
            if (uniffi_nv_core_checksum_method_core_cached_tree() != 37638) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_cached_tree` checksum `37638`, library returned `" + uniffi_nv_core_checksum_method_core_cached_tree() + "`");
                    }
            // cached_workspaces expects 65369, one of the highest constants here.
            if (uniffi_nv_core_checksum_method_core_cached_workspaces() != 65369) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_cached_workspaces` checksum `65369`, library returned `" + uniffi_nv_core_checksum_method_core_cached_workspaces() + "`");
                    }
            // create_task is one of several task-creating entries, with create_task_with and
            // create_task_with_audience later. Each is verified independently.
            if (uniffi_nv_core_checksum_method_core_create_task() != 38428) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_create_task` checksum `38428`, library returned `" + uniffi_nv_core_checksum_method_core_create_task() + "`");
                    }
            // has_store expects 18437. livepage_create_box expects the same number, but each
            // comparison involves only its own native call, so the shared value links nothing.
            if (uniffi_nv_core_checksum_method_core_has_store() != 18437) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_has_store` checksum `18437`, library returned `" + uniffi_nv_core_checksum_method_core_has_store() + "`");
                    }
            // open_live_page and open_page are checked one after the other with different
            // constants, 2175 and 24941.
            if (uniffi_nv_core_checksum_method_core_open_live_page() != 2175) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_open_live_page` checksum `2175`, library returned `" + uniffi_nv_core_checksum_method_core_open_live_page() + "`");
                    }
            // open_page is compared with 24941. Reached only if open_live_page matched.
            if (uniffi_nv_core_checksum_method_core_open_page() != 24941) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_open_page` checksum `24941`, library returned `" + uniffi_nv_core_checksum_method_core_open_page() + "`");
                    }
            // page_document is compared with 20497, which differs from cached_page_document's
            // 27298.
            if (uniffi_nv_core_checksum_method_core_page_document() != 20497) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_page_document` checksum `20497`, library returned `" + uniffi_nv_core_checksum_method_core_page_document() + "`");
                    }
            // refresh_token is compared with 62894 before the sign-in related entries.
            if (uniffi_nv_core_checksum_method_core_refresh_token() != 62894) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_refresh_token` checksum `62894`, library returned `" + uniffi_nv_core_checksum_method_core_refresh_token() + "`");
                    }
            // register is compared with 28126. It is distinct from register_unlock_device and
            // register_push_device later.
            if (uniffi_nv_core_checksum_method_core_register() != 28126) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_register` checksum `28126`, library returned `" + uniffi_nv_core_checksum_method_core_register() + "`");
                    }
            // restore_session and resume_session further down are separate symbols with constants
            // 32416 and 50571.
            if (uniffi_nv_core_checksum_method_core_restore_session() != 32416) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_restore_session` checksum `32416`, library returned `" + uniffi_nv_core_checksum_method_core_restore_session() + "`");
                    }
            // set_task_done is compared with 9358.
            if (uniffi_nv_core_checksum_method_core_set_task_done() != 9358) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_task_done` checksum `9358`, library returned `" + uniffi_nv_core_checksum_method_core_set_task_done() + "`");
                    }
            // sign_in and sign_out are adjacent independent checks with constants 30360 and 38992.
            if (uniffi_nv_core_checksum_method_core_sign_in() != 30360) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_sign_in` checksum `30360`, library returned `" + uniffi_nv_core_checksum_method_core_sign_in() + "`");
                    }
            // Example: if both calls return 38993, the exception reports sign_out with expected
            // `38992` and returned `38993`.
            if (uniffi_nv_core_checksum_method_core_sign_out() != 38992) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_sign_out` checksum `38992`, library returned `" + uniffi_nv_core_checksum_method_core_sign_out() + "`");
                    }
            // store_error is compared with 23122. A mismatch here means every session-related
            // entry above matched.
            if (uniffi_nv_core_checksum_method_core_store_error() != 23122) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_store_error` checksum `23122`, library returned `" + uniffi_nv_core_checksum_method_core_store_error() + "`");
                    }
            // tasks is compared with 18898, independent of cached_tasks' 37885.
            if (uniffi_nv_core_checksum_method_core_tasks() != 18898) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_tasks` checksum `18898`, library returned `" + uniffi_nv_core_checksum_method_core_tasks() + "`");
                    }
            // tree expects 43049. Passing it says nothing about account_tree or
            // cached_account_tree later.
            if (uniffi_nv_core_checksum_method_core_tree() != 43049) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_tree` checksum `43049`, library returned `" + uniffi_nv_core_checksum_method_core_tree() + "`");
                    }
            // unsent_pages is compared with 55234.
            if (uniffi_nv_core_checksum_method_core_unsent_pages() != 55234) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_unsent_pages` checksum `55234`, library returned `" + uniffi_nv_core_checksum_method_core_unsent_pages() + "`");
                    }
            // user is compared with 5006.
            if (uniffi_nv_core_checksum_method_core_user() != 5006) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_user` checksum `5006`, library returned `" + uniffi_nv_core_checksum_method_core_user() + "`");
                    }
            // workspaces expects 22018, unrelated to cached_workspaces' 65369.
            if (uniffi_nv_core_checksum_method_core_workspaces() != 22018) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_workspaces` checksum `22018`, library returned `" + uniffi_nv_core_checksum_method_core_workspaces() + "`");
                    }
            // The sync-related entries follow, starting with clear_sync_listener. It is verified
            // separately from set_sync_listener further down.
            if (uniffi_nv_core_checksum_method_core_clear_sync_listener() != 4481) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_clear_sync_listener` checksum `4481`, library returned `" + uniffi_nv_core_checksum_method_core_clear_sync_listener() + "`");
                    }
            // flush_page_edits is compared with 46516.
            if (uniffi_nv_core_checksum_method_core_flush_page_edits() != 46516) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_flush_page_edits` checksum `46516`, library returned `" + uniffi_nv_core_checksum_method_core_flush_page_edits() + "`");
                    }
            // is_local_node and is_offline are distinct entries with constants 42297 and 34741.
            if (uniffi_nv_core_checksum_method_core_is_local_node() != 42297) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_is_local_node` checksum `42297`, library returned `" + uniffi_nv_core_checksum_method_core_is_local_node() + "`");
                    }
            // is_offline is checked only after is_local_node matched.
            if (uniffi_nv_core_checksum_method_core_is_offline() != 34741) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_is_offline` checksum `34741`, library returned `" + uniffi_nv_core_checksum_method_core_is_offline() + "`");
                    }
            // last_synced_at is compared with 54165.
            if (uniffi_nv_core_checksum_method_core_last_synced_at() != 54165) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_last_synced_at` checksum `54165`, library returned `" + uniffi_nv_core_checksum_method_core_last_synced_at() + "`");
                    }
            // pending_changes is compared with 16574.
            if (uniffi_nv_core_checksum_method_core_pending_changes() != 16574) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_pending_changes` checksum `16574`, library returned `" + uniffi_nv_core_checksum_method_core_pending_changes() + "`");
                    }
            // pull_workspace and push_changes are adjacent independent checks.
            if (uniffi_nv_core_checksum_method_core_pull_workspace() != 9245) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_pull_workspace` checksum `9245`, library returned `" + uniffi_nv_core_checksum_method_core_pull_workspace() + "`");
                    }
            // Example: if both calls return 24700, the test 24700 != 24749 holds and push_changes
            // is named in the message.
            if (uniffi_nv_core_checksum_method_core_push_changes() != 24749) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_push_changes` checksum `24749`, library returned `" + uniffi_nv_core_checksum_method_core_push_changes() + "`");
                    }
            // The queue_ entries come next: create, delete, move and rename for notebooks, pages
            // and sections. They are checked one symbol at a time in the order written.
            if (uniffi_nv_core_checksum_method_core_queue_create_notebook() != 27966) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_queue_create_notebook` checksum `27966`, library returned `" + uniffi_nv_core_checksum_method_core_queue_create_notebook() + "`");
                    }
            // queue_create_page is compared with 24329 and is reached only if
            // queue_create_notebook matched.
            if (uniffi_nv_core_checksum_method_core_queue_create_page() != 24329) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_queue_create_page` checksum `24329`, library returned `" + uniffi_nv_core_checksum_method_core_queue_create_page() + "`");
                    }
            // queue_create_section expects 1848. Its four-digit constant is tested for exact
            // equality like the rest.
            if (uniffi_nv_core_checksum_method_core_queue_create_section() != 1848) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_queue_create_section` checksum `1848`, library returned `" + uniffi_nv_core_checksum_method_core_queue_create_section() + "`");
                    }
            // The queue_delete_ trio follows the create trio. A mismatch in queue_delete_notebook
            // stops the method before the page and section deletes are queried.
            if (uniffi_nv_core_checksum_method_core_queue_delete_notebook() != 41939) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_queue_delete_notebook` checksum `41939`, library returned `" + uniffi_nv_core_checksum_method_core_queue_delete_notebook() + "`");
                    }
            // queue_delete_page is compared with 23950.
            if (uniffi_nv_core_checksum_method_core_queue_delete_page() != 23950) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_queue_delete_page` checksum `23950`, library returned `" + uniffi_nv_core_checksum_method_core_queue_delete_page() + "`");
                    }
            // queue_delete_section is compared with 56539.
            if (uniffi_nv_core_checksum_method_core_queue_delete_section() != 56539) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_queue_delete_section` checksum `56539`, library returned `" + uniffi_nv_core_checksum_method_core_queue_delete_section() + "`");
                    }
            // The queue_move_ trio expects 22284, 30649 and 13046 for notebook, page and section.
            if (uniffi_nv_core_checksum_method_core_queue_move_notebook() != 22284) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_queue_move_notebook` checksum `22284`, library returned `" + uniffi_nv_core_checksum_method_core_queue_move_notebook() + "`");
                    }
            // queue_move_page is verified independently of the non-queued move_page entry, which
            // expects 55409.
            if (uniffi_nv_core_checksum_method_core_queue_move_page() != 30649) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_queue_move_page` checksum `30649`, library returned `" + uniffi_nv_core_checksum_method_core_queue_move_page() + "`");
                    }
            // queue_move_section is compared with 13046.
            if (uniffi_nv_core_checksum_method_core_queue_move_section() != 13046) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_queue_move_section` checksum `13046`, library returned `" + uniffi_nv_core_checksum_method_core_queue_move_section() + "`");
                    }
            // The queue_rename_ trio closes the queued tree operations.
            if (uniffi_nv_core_checksum_method_core_queue_rename_notebook() != 30953) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_queue_rename_notebook` checksum `30953`, library returned `" + uniffi_nv_core_checksum_method_core_queue_rename_notebook() + "`");
                    }
            // queue_rename_page expects 33813, while rename_page later expects 14548. The queued
            // and direct forms are different exports.
            if (uniffi_nv_core_checksum_method_core_queue_rename_page() != 33813) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_queue_rename_page` checksum `33813`, library returned `" + uniffi_nv_core_checksum_method_core_queue_rename_page() + "`");
                    }
            // queue_rename_section is the last queue_ operation. Passing it means all twelve
            // queued operations listed above matched.
            if (uniffi_nv_core_checksum_method_core_queue_rename_section() != 45726) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_queue_rename_section` checksum `45726`, library returned `" + uniffi_nv_core_checksum_method_core_queue_rename_section() + "`");
                    }
            // queued_tree_changes is compared with 43871.
            if (uniffi_nv_core_checksum_method_core_queued_tree_changes() != 43871) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_queued_tree_changes` checksum `43871`, library returned `" + uniffi_nv_core_checksum_method_core_queued_tree_changes() + "`");
                    }
            // recheck_server_features is compared with 45596.
            if (uniffi_nv_core_checksum_method_core_recheck_server_features() != 45596) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_recheck_server_features` checksum `45596`, library returned `" + uniffi_nv_core_checksum_method_core_recheck_server_features() + "`");
                    }
            // resync_workspace expects 1826, distinct from resync_all's 46414 later.
            if (uniffi_nv_core_checksum_method_core_resync_workspace() != 1826) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_resync_workspace` checksum `1826`, library returned `" + uniffi_nv_core_checksum_method_core_resync_workspace() + "`");
                    }
            // set_sync_listener is compared with 56386. clear_sync_listener was checked earlier
            // against its own value.
            if (uniffi_nv_core_checksum_method_core_set_sync_listener() != 56386) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_sync_listener` checksum `56386`, library returned `" + uniffi_nv_core_checksum_method_core_set_sync_listener() + "`");
                    }
            // sync_error is compared with 8593.
            if (uniffi_nv_core_checksum_method_core_sync_error() != 8593) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_sync_error` checksum `8593`, library returned `" + uniffi_nv_core_checksum_method_core_sync_error() + "`");
                    }
            // sync_workspace expects 6859, unrelated to sync_all's 36243.
            if (uniffi_nv_core_checksum_method_core_sync_workspace() != 6859) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_sync_workspace` checksum `6859`, library returned `" + uniffi_nv_core_checksum_method_core_sync_workspace() + "`");
                    }
            // The file entries (download_file, file_info, file_url, upload_file) are checked in
            // turn, each against its own constant.
            if (uniffi_nv_core_checksum_method_core_download_file() != 63877) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_download_file` checksum `63877`, library returned `" + uniffi_nv_core_checksum_method_core_download_file() + "`");
                    }
            // file_info is compared with 34248.
            if (uniffi_nv_core_checksum_method_core_file_info() != 34248) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_file_info` checksum `34248`, library returned `" + uniffi_nv_core_checksum_method_core_file_info() + "`");
                    }
            // file_url is compared with 32405.
            if (uniffi_nv_core_checksum_method_core_file_url() != 32405) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_file_url` checksum `32405`, library returned `" + uniffi_nv_core_checksum_method_core_file_url() + "`");
                    }
            // upload_file is compared with 30599. Passing it ends the file entries.
            if (uniffi_nv_core_checksum_method_core_upload_file() != 30599) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_upload_file` checksum `30599`, library returned `" + uniffi_nv_core_checksum_method_core_upload_file() + "`");
                    }
            // account_deletion_preview and delete_account are separate checks with constants 64558
            // and 6641.
            if (uniffi_nv_core_checksum_method_core_account_deletion_preview() != 64558) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_account_deletion_preview` checksum `64558`, library returned `" + uniffi_nv_core_checksum_method_core_account_deletion_preview() + "`");
                    }
            // create_page_share_link, delete_page_share_link and page_share_link are three
            // distinct entries. Each is checked where it appears.
            if (uniffi_nv_core_checksum_method_core_create_page_share_link() != 16326) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_create_page_share_link` checksum `16326`, library returned `" + uniffi_nv_core_checksum_method_core_create_page_share_link() + "`");
                    }
            // delete_account is compared with 6641. A returned 6614 would fail because only exact
            // equality counts.
            if (uniffi_nv_core_checksum_method_core_delete_account() != 6641) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_account` checksum `6641`, library returned `" + uniffi_nv_core_checksum_method_core_delete_account() + "`");
                    }
            // delete_page_share_link expects 46581.
            if (uniffi_nv_core_checksum_method_core_delete_page_share_link() != 46581) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_page_share_link` checksum `46581`, library returned `" + uniffi_nv_core_checksum_method_core_delete_page_share_link() + "`");
                    }
            // mark_all_notifications_read and mark_notification_read are neighbouring but
            // independent checks.
            if (uniffi_nv_core_checksum_method_core_mark_all_notifications_read() != 25596) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_mark_all_notifications_read` checksum `25596`, library returned `" + uniffi_nv_core_checksum_method_core_mark_all_notifications_read() + "`");
                    }
            // mark_notification_read is compared with 28361.
            if (uniffi_nv_core_checksum_method_core_mark_notification_read() != 28361) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_mark_notification_read` checksum `28361`, library returned `" + uniffi_nv_core_checksum_method_core_mark_notification_read() + "`");
                    }
            // notifications is compared with 9519. unread_notification_count, a few entries down,
            // has its own value.
            if (uniffi_nv_core_checksum_method_core_notifications() != 9519) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_notifications` checksum `9519`, library returned `" + uniffi_nv_core_checksum_method_core_notifications() + "`");
                    }
            // page_share_link expects 60949. Both other share-link entries have already matched by
            // this point.
            if (uniffi_nv_core_checksum_method_core_page_share_link() != 60949) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_page_share_link` checksum `60949`, library returned `" + uniffi_nv_core_checksum_method_core_page_share_link() + "`");
                    }
            // unread_notification_count is compared with 49857.
            if (uniffi_nv_core_checksum_method_core_unread_notification_count() != 49857) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_unread_notification_count` checksum `49857`, library returned `" + uniffi_nv_core_checksum_method_core_unread_notification_count() + "`");
                    }
            // The locked-notes entries begin with finish_locked_notes_reset.
            // start_locked_notes_reset is checked later against 42756.
            if (uniffi_nv_core_checksum_method_core_finish_locked_notes_reset() != 49151) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_finish_locked_notes_reset` checksum `49151`, library returned `" + uniffi_nv_core_checksum_method_core_finish_locked_notes_reset() + "`");
                    }
            // keep_locked_notes_unlocked is compared with 2813.
            if (uniffi_nv_core_checksum_method_core_keep_locked_notes_unlocked() != 2813) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_keep_locked_notes_unlocked` checksum `2813`, library returned `" + uniffi_nv_core_checksum_method_core_keep_locked_notes_unlocked() + "`");
                    }
            // lock_locked_notes and lock_page are different exports with constants 10475 and
            // 17731.
            if (uniffi_nv_core_checksum_method_core_lock_locked_notes() != 10475) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_lock_locked_notes` checksum `10475`, library returned `" + uniffi_nv_core_checksum_method_core_lock_locked_notes() + "`");
                    }
            // lock_page expects 17731. remove_page_lock, further on, expects 1493.
            if (uniffi_nv_core_checksum_method_core_lock_page() != 17731) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_lock_page` checksum `17731`, library returned `" + uniffi_nv_core_checksum_method_core_lock_page() + "`");
                    }
            // locked_notes_status is compared with 6307.
            if (uniffi_nv_core_checksum_method_core_locked_notes_status() != 6307) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_locked_notes_status` checksum `6307`, library returned `" + uniffi_nv_core_checksum_method_core_locked_notes_status() + "`");
                    }
            // register_unlock_device is compared with 4017. It differs from register and
            // register_push_device, which have their own constants.
            if (uniffi_nv_core_checksum_method_core_register_unlock_device() != 4017) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_register_unlock_device` checksum `4017`, library returned `" + uniffi_nv_core_checksum_method_core_register_unlock_device() + "`");
                    }
            // remove_page_lock is compared with 1493.
            if (uniffi_nv_core_checksum_method_core_remove_page_lock() != 1493) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_remove_page_lock` checksum `1493`, library returned `" + uniffi_nv_core_checksum_method_core_remove_page_lock() + "`");
                    }
            // remove_unlock_device expects 28493, the counterpart entry to
            // register_unlock_device's 4017.
            if (uniffi_nv_core_checksum_method_core_remove_unlock_device() != 28493) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_remove_unlock_device` checksum `28493`, library returned `" + uniffi_nv_core_checksum_method_core_remove_unlock_device() + "`");
                    }
            // set_locked_notes_password is compared with 48821.
            if (uniffi_nv_core_checksum_method_core_set_locked_notes_password() != 48821) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_locked_notes_password` checksum `48821`, library returned `" + uniffi_nv_core_checksum_method_core_set_locked_notes_password() + "`");
                    }
            // start_locked_notes_reset expects 42756. It is checked after
            // finish_locked_notes_reset only because of the order written here.
            if (uniffi_nv_core_checksum_method_core_start_locked_notes_reset() != 42756) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_start_locked_notes_reset` checksum `42756`, library returned `" + uniffi_nv_core_checksum_method_core_start_locked_notes_reset() + "`");
                    }
            // unlock_locked_notes and unlock_locked_notes_with_device are distinct symbols with
            // constants 47917 and 61797.
            if (uniffi_nv_core_checksum_method_core_unlock_locked_notes() != 47917) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_unlock_locked_notes` checksum `47917`, library returned `" + uniffi_nv_core_checksum_method_core_unlock_locked_notes() + "`");
                    }
            // Example: if both calls return 61700, the message names
            // unlock_locked_notes_with_device with expected `61797`. That ends the locked-notes
            // entries.
            if (uniffi_nv_core_checksum_method_core_unlock_locked_notes_with_device() != 61797) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_unlock_locked_notes_with_device` checksum `61797`, library returned `" + uniffi_nv_core_checksum_method_core_unlock_locked_notes_with_device() + "`");
                    }
            // clear_token_listener and set_token_listener are separate checks with constants 2809
            // and 36180.
            if (uniffi_nv_core_checksum_method_core_clear_token_listener() != 2809) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_clear_token_listener` checksum `2809`, library returned `" + uniffi_nv_core_checksum_method_core_clear_token_listener() + "`");
                    }
            // prefetch_pages is compared with 26020.
            if (uniffi_nv_core_checksum_method_core_prefetch_pages() != 26020) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_prefetch_pages` checksum `26020`, library returned `" + uniffi_nv_core_checksum_method_core_prefetch_pages() + "`");
                    }
            // resume_offline is compared with 43782.
            if (uniffi_nv_core_checksum_method_core_resume_offline() != 43782) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_resume_offline` checksum `43782`, library returned `" + uniffi_nv_core_checksum_method_core_resume_offline() + "`");
                    }
            // resume_session expects 50571, unrelated to restore_session's 32416.
            if (uniffi_nv_core_checksum_method_core_resume_session() != 50571) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_resume_session` checksum `50571`, library returned `" + uniffi_nv_core_checksum_method_core_resume_session() + "`");
                    }
            // set_network_reachable is compared with 14468.
            if (uniffi_nv_core_checksum_method_core_set_network_reachable() != 14468) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_network_reachable` checksum `14468`, library returned `" + uniffi_nv_core_checksum_method_core_set_network_reachable() + "`");
                    }
            // set_token_listener expects 36180. The tokenlistener callback entry near the end is
            // another symbol with its own value.
            if (uniffi_nv_core_checksum_method_core_set_token_listener() != 36180) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_token_listener` checksum `36180`, library returned `" + uniffi_nv_core_checksum_method_core_set_token_listener() + "`");
                    }
            // backlinks is compared with 43620.
            if (uniffi_nv_core_checksum_method_core_backlinks() != 43620) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_backlinks` checksum `43620`, library returned `" + uniffi_nv_core_checksum_method_core_backlinks() + "`");
                    }
            // The task_view entries (create, delete, list, update) are checked one by one with
            // constants 14054, 5931, 2098 and 44998.
            if (uniffi_nv_core_checksum_method_core_create_task_view() != 14054) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_create_task_view` checksum `14054`, library returned `" + uniffi_nv_core_checksum_method_core_create_task_view() + "`");
                    }
            // delete_task_view expects 5931.
            if (uniffi_nv_core_checksum_method_core_delete_task_view() != 5931) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_task_view` checksum `5931`, library returned `" + uniffi_nv_core_checksum_method_core_delete_task_view() + "`");
                    }
            // task_views expects 2098.
            if (uniffi_nv_core_checksum_method_core_task_views() != 2098) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_task_views` checksum `2098`, library returned `" + uniffi_nv_core_checksum_method_core_task_views() + "`");
                    }
            // update_task_view expects 44998. Passing it ends the task view entries.
            if (uniffi_nv_core_checksum_method_core_update_task_view() != 44998) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_update_task_view` checksum `44998`, library returned `" + uniffi_nv_core_checksum_method_core_update_task_view() + "`");
                    }
            // The comment entries come next. add_comment_thread is compared with 49941, and the
            // thread and comment operations after it each carry their own value.
            if (uniffi_nv_core_checksum_method_core_add_comment_thread() != 49941) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_add_comment_thread` checksum `49941`, library returned `" + uniffi_nv_core_checksum_method_core_add_comment_thread() + "`");
                    }
            // delete_comment and delete_comment_thread are different exports with constants 35915
            // and 58793.
            if (uniffi_nv_core_checksum_method_core_delete_comment() != 35915) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_comment` checksum `35915`, library returned `" + uniffi_nv_core_checksum_method_core_delete_comment() + "`");
                    }
            // delete_comment_thread is compared with 58793.
            if (uniffi_nv_core_checksum_method_core_delete_comment_thread() != 58793) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_comment_thread` checksum `58793`, library returned `" + uniffi_nv_core_checksum_method_core_delete_comment_thread() + "`");
                    }
            // edit_comment is compared with 36376.
            if (uniffi_nv_core_checksum_method_core_edit_comment() != 36376) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_edit_comment` checksum `36376`, library returned `" + uniffi_nv_core_checksum_method_core_edit_comment() + "`");
                    }
            // page_comments is compared with 5400.
            if (uniffi_nv_core_checksum_method_core_page_comments() != 5400) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_page_comments` checksum `5400`, library returned `" + uniffi_nv_core_checksum_method_core_page_comments() + "`");
                    }
            // reopen_comment_thread expects 50050, while resolve_comment_thread expects 37024.
            // They are checked at different points.
            if (uniffi_nv_core_checksum_method_core_reopen_comment_thread() != 50050) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_reopen_comment_thread` checksum `50050`, library returned `" + uniffi_nv_core_checksum_method_core_reopen_comment_thread() + "`");
                    }
            // reply_to_comment_thread expects 50298. It differs from reopen_comment_thread's 50050
            // by only 248, but only exact equality counts.
            if (uniffi_nv_core_checksum_method_core_reply_to_comment_thread() != 50298) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_reply_to_comment_thread` checksum `50298`, library returned `" + uniffi_nv_core_checksum_method_core_reply_to_comment_thread() + "`");
                    }
            // resolve_comment_thread is compared with 37024.
            if (uniffi_nv_core_checksum_method_core_resolve_comment_thread() != 37024) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_resolve_comment_thread` checksum `37024`, library returned `" + uniffi_nv_core_checksum_method_core_resolve_comment_thread() + "`");
                    }
            // search expects 14428, unrelated to search_all's 63204 later.
            if (uniffi_nv_core_checksum_method_core_search() != 14428) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_search` checksum `14428`, library returned `" + uniffi_nv_core_checksum_method_core_search() + "`");
                    }
            // The invite and sharing entries follow, starting with accept_invite.
            if (uniffi_nv_core_checksum_method_core_accept_invite() != 32999) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_accept_invite` checksum `32999`, library returned `" + uniffi_nv_core_checksum_method_core_accept_invite() + "`");
                    }
            // invite_info is compared with 4193.
            if (uniffi_nv_core_checksum_method_core_invite_info() != 4193) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_invite_info` checksum `4193`, library returned `" + uniffi_nv_core_checksum_method_core_invite_info() + "`");
                    }
            // invite_member is compared with 55190.
            if (uniffi_nv_core_checksum_method_core_invite_member() != 55190) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_invite_member` checksum `55190`, library returned `" + uniffi_nv_core_checksum_method_core_invite_member() + "`");
                    }
            // leave_workspace is compared with 13006.
            if (uniffi_nv_core_checksum_method_core_leave_workspace() != 13006) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_leave_workspace` checksum `13006`, library returned `" + uniffi_nv_core_checksum_method_core_leave_workspace() + "`");
                    }
            // notebook_shares and set_notebook_shares are distinct entries with constants 50105
            // and 33076.
            if (uniffi_nv_core_checksum_method_core_notebook_shares() != 50105) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_notebook_shares` checksum `50105`, library returned `" + uniffi_nv_core_checksum_method_core_notebook_shares() + "`");
                    }
            // page_shares is compared with 14570.
            if (uniffi_nv_core_checksum_method_core_page_shares() != 14570) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_page_shares` checksum `14570`, library returned `" + uniffi_nv_core_checksum_method_core_page_shares() + "`");
                    }
            // remove_member expects 5436. remove_team_member, checked much later, expects 18602.
            if (uniffi_nv_core_checksum_method_core_remove_member() != 5436) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_remove_member` checksum `5436`, library returned `" + uniffi_nv_core_checksum_method_core_remove_member() + "`");
                    }
            // remove_page_share is compared with 17133.
            if (uniffi_nv_core_checksum_method_core_remove_page_share() != 17133) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_remove_page_share` checksum `17133`, library returned `" + uniffi_nv_core_checksum_method_core_remove_page_share() + "`");
                    }
            // resend_invite and revoke_invite are adjacent independent checks with constants 9704
            // and 14791.
            if (uniffi_nv_core_checksum_method_core_resend_invite() != 9704) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_resend_invite` checksum `9704`, library returned `" + uniffi_nv_core_checksum_method_core_resend_invite() + "`");
                    }
            // revoke_invite is compared with 14791.
            if (uniffi_nv_core_checksum_method_core_revoke_invite() != 14791) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_revoke_invite` checksum `14791`, library returned `" + uniffi_nv_core_checksum_method_core_revoke_invite() + "`");
                    }
            // revoke_page_invite expects 46723, separate from revoke_invite's value.
            if (uniffi_nv_core_checksum_method_core_revoke_page_invite() != 46723) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_revoke_page_invite` checksum `46723`, library returned `" + uniffi_nv_core_checksum_method_core_revoke_page_invite() + "`");
                    }
            // set_member_role is compared with 38780.
            if (uniffi_nv_core_checksum_method_core_set_member_role() != 38780) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_member_role` checksum `38780`, library returned `" + uniffi_nv_core_checksum_method_core_set_member_role() + "`");
                    }
            // set_notebook_shares is compared with 33076.
            if (uniffi_nv_core_checksum_method_core_set_notebook_shares() != 33076) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_notebook_shares` checksum `33076`, library returned `" + uniffi_nv_core_checksum_method_core_set_notebook_shares() + "`");
                    }
            // set_page_share_edit is compared with 19451.
            if (uniffi_nv_core_checksum_method_core_set_page_share_edit() != 19451) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_page_share_edit` checksum `19451`, library returned `" + uniffi_nv_core_checksum_method_core_set_page_share_edit() + "`");
                    }
            // share_page_by_email and share_page_with_member are different exports with constants
            // 16344 and 43732.
            if (uniffi_nv_core_checksum_method_core_share_page_by_email() != 16344) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_share_page_by_email` checksum `16344`, library returned `" + uniffi_nv_core_checksum_method_core_share_page_by_email() + "`");
                    }
            // share_page_with_member is compared with 43732.
            if (uniffi_nv_core_checksum_method_core_share_page_with_member() != 43732) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_share_page_with_member` checksum `43732`, library returned `" + uniffi_nv_core_checksum_method_core_share_page_with_member() + "`");
                    }
            // shared_pages is compared with 17778.
            if (uniffi_nv_core_checksum_method_core_shared_pages() != 17778) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_shared_pages` checksum `17778`, library returned `" + uniffi_nv_core_checksum_method_core_shared_pages() + "`");
                    }
            // workspace_people is compared with 17055. Passing it ends the invite and sharing
            // entries.
            if (uniffi_nv_core_checksum_method_core_workspace_people() != 17055) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_workspace_people` checksum `17055`, library returned `" + uniffi_nv_core_checksum_method_core_workspace_people() + "`");
                    }
            // The reminder, tag and task detail entries begin with add_reminder.
            if (uniffi_nv_core_checksum_method_core_add_reminder() != 61449) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_add_reminder` checksum `61449`, library returned `" + uniffi_nv_core_checksum_method_core_add_reminder() + "`");
                    }
            // cached_task_detail and cached_task_details are separate symbols with constants 33838
            // and 56635, so singular and plural are verified independently.
            if (uniffi_nv_core_checksum_method_core_cached_task_detail() != 33838) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_cached_task_detail` checksum `33838`, library returned `" + uniffi_nv_core_checksum_method_core_cached_task_detail() + "`");
                    }
            // cached_task_details is compared with 56635.
            if (uniffi_nv_core_checksum_method_core_cached_task_details() != 56635) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_cached_task_details` checksum `56635`, library returned `" + uniffi_nv_core_checksum_method_core_cached_task_details() + "`");
                    }
            // create_tag is compared with 9180. The other tag entries (tags, delete_tag,
            // recolor_tag, rename_tag) each have their own checks.
            if (uniffi_nv_core_checksum_method_core_create_tag() != 9180) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_create_tag` checksum `9180`, library returned `" + uniffi_nv_core_checksum_method_core_create_tag() + "`");
                    }
            // delete_reminder is compared with 6015.
            if (uniffi_nv_core_checksum_method_core_delete_reminder() != 6015) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_reminder` checksum `6015`, library returned `" + uniffi_nv_core_checksum_method_core_delete_reminder() + "`");
                    }
            // members is compared with 62824.
            if (uniffi_nv_core_checksum_method_core_members() != 62824) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_members` checksum `62824`, library returned `" + uniffi_nv_core_checksum_method_core_members() + "`");
                    }
            // tags is compared with 32125.
            if (uniffi_nv_core_checksum_method_core_tags() != 32125) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_tags` checksum `32125`, library returned `" + uniffi_nv_core_checksum_method_core_tags() + "`");
                    }
            // task_details expects 14079, unrelated to the cached_ forms above.
            if (uniffi_nv_core_checksum_method_core_task_details() != 14079) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_task_details` checksum `14079`, library returned `" + uniffi_nv_core_checksum_method_core_task_details() + "`");
                    }
            // task_notes, set_task_notes and task_notes_json are three distinct entries with
            // constants 61754, 57790 and 37769.
            if (uniffi_nv_core_checksum_method_core_task_notes() != 61754) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_task_notes` checksum `61754`, library returned `" + uniffi_nv_core_checksum_method_core_task_notes() + "`");
                    }
            // task_reminders is compared with 41202.
            if (uniffi_nv_core_checksum_method_core_task_reminders() != 41202) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_task_reminders` checksum `41202`, library returned `" + uniffi_nv_core_checksum_method_core_task_reminders() + "`");
                    }
            // teams is compared with 63013.
            if (uniffi_nv_core_checksum_method_core_teams() != 63013) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_teams` checksum `63013`, library returned `" + uniffi_nv_core_checksum_method_core_teams() + "`");
                    }
            // update_reminder is compared with 2455.
            if (uniffi_nv_core_checksum_method_core_update_reminder() != 2455) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_update_reminder` checksum `2455`, library returned `" + uniffi_nv_core_checksum_method_core_update_reminder() + "`");
                    }
            // update_task is compared with 40328.
            if (uniffi_nv_core_checksum_method_core_update_task() != 40328) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_update_task` checksum `40328`, library returned `" + uniffi_nv_core_checksum_method_core_update_task() + "`");
                    }
            // The bulk task entries follow. bulk_set_tasks and bulk_tasks are distinct symbols
            // with constants 63193 and 27128.
            if (uniffi_nv_core_checksum_method_core_bulk_set_tasks() != 63193) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_bulk_set_tasks` checksum `63193`, library returned `" + uniffi_nv_core_checksum_method_core_bulk_set_tasks() + "`");
                    }
            // bulk_tasks is compared with 27128.
            if (uniffi_nv_core_checksum_method_core_bulk_tasks() != 27128) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_bulk_tasks` checksum `27128`, library returned `" + uniffi_nv_core_checksum_method_core_bulk_tasks() + "`");
                    }
            // cancel_task_cut is compared with 23656.
            if (uniffi_nv_core_checksum_method_core_cancel_task_cut() != 23656) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_cancel_task_cut` checksum `23656`, library returned `" + uniffi_nv_core_checksum_method_core_cancel_task_cut() + "`");
                    }
            // detach_tasks is compared with 24056.
            if (uniffi_nv_core_checksum_method_core_detach_tasks() != 24056) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_detach_tasks` checksum `24056`, library returned `" + uniffi_nv_core_checksum_method_core_detach_tasks() + "`");
                    }
            // duplicate_tasks is compared with 56236.
            if (uniffi_nv_core_checksum_method_core_duplicate_tasks() != 56236) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_duplicate_tasks` checksum `56236`, library returned `" + uniffi_nv_core_checksum_method_core_duplicate_tasks() + "`");
                    }
            // move_tasks is compared with 62344.
            if (uniffi_nv_core_checksum_method_core_move_tasks() != 62344) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_move_tasks` checksum `62344`, library returned `" + uniffi_nv_core_checksum_method_core_move_tasks() + "`");
                    }
            // paste_task_clip is compared with 54159. It is a different export from the
            // read_task_clip free function checked near the top.
            if (uniffi_nv_core_checksum_method_core_paste_task_clip() != 54159) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_paste_task_clip` checksum `54159`, library returned `" + uniffi_nv_core_checksum_method_core_paste_task_clip() + "`");
                    }
            // pending_cut_task_ids is compared with 44453.
            if (uniffi_nv_core_checksum_method_core_pending_cut_task_ids() != 44453) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_pending_cut_task_ids` checksum `44453`, library returned `" + uniffi_nv_core_checksum_method_core_pending_cut_task_ids() + "`");
                    }
            // set_task_notes is compared with 57790.
            if (uniffi_nv_core_checksum_method_core_set_task_notes() != 57790) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_task_notes` checksum `57790`, library returned `" + uniffi_nv_core_checksum_method_core_set_task_notes() + "`");
                    }
            // task_clipboard is compared with 58442.
            if (uniffi_nv_core_checksum_method_core_task_clipboard() != 58442) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_task_clipboard` checksum `58442`, library returned `" + uniffi_nv_core_checksum_method_core_task_clipboard() + "`");
                    }
            // task_model_supported is compared with 24029.
            if (uniffi_nv_core_checksum_method_core_task_model_supported() != 24029) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_task_model_supported` checksum `24029`, library returned `" + uniffi_nv_core_checksum_method_core_task_model_supported() + "`");
                    }
            // task_notes_json is compared with 37769.
            if (uniffi_nv_core_checksum_method_core_task_notes_json() != 37769) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_task_notes_json` checksum `37769`, library returned `" + uniffi_nv_core_checksum_method_core_task_notes_json() + "`");
                    }
            // trash_tasks expects 35258. It differs from the plain trash method checked later.
            if (uniffi_nv_core_checksum_method_core_trash_tasks() != 35258) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_trash_tasks` checksum `35258`, library returned `" + uniffi_nv_core_checksum_method_core_trash_tasks() + "`");
                    }
            // undo_tasks is compared with 36009. The undo methods on livepage, editorsession and
            // inkpagemodel are other symbols.
            if (uniffi_nv_core_checksum_method_core_undo_tasks() != 36009) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_undo_tasks` checksum `36009`, library returned `" + uniffi_nv_core_checksum_method_core_undo_tasks() + "`");
                    }
            // cached_task and cached_tasks are separate entries with constants 38346 and 37885, so
            // the singular form is checked on its own.
            if (uniffi_nv_core_checksum_method_core_cached_task() != 38346) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_cached_task` checksum `38346`, library returned `" + uniffi_nv_core_checksum_method_core_cached_task() + "`");
                    }
            // can_restore_task and restore_task are separate checks with constants 36057 and
            // 27927.
            if (uniffi_nv_core_checksum_method_core_can_restore_task() != 36057) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_can_restore_task` checksum `36057`, library returned `" + uniffi_nv_core_checksum_method_core_can_restore_task() + "`");
                    }
            // create_task_with is compared with 36720, distinct from create_task's 38428.
            if (uniffi_nv_core_checksum_method_core_create_task_with() != 36720) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_create_task_with` checksum `36720`, library returned `" + uniffi_nv_core_checksum_method_core_create_task_with() + "`");
                    }
            // delete_task is compared with 22176.
            if (uniffi_nv_core_checksum_method_core_delete_task() != 22176) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_task` checksum `22176`, library returned `" + uniffi_nv_core_checksum_method_core_delete_task() + "`");
                    }
            // page_tasks is compared with 14191.
            if (uniffi_nv_core_checksum_method_core_page_tasks() != 14191) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_page_tasks` checksum `14191`, library returned `" + uniffi_nv_core_checksum_method_core_page_tasks() + "`");
                    }
            // restore_task is compared with 27927.
            if (uniffi_nv_core_checksum_method_core_restore_task() != 27927) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_restore_task` checksum `27927`, library returned `" + uniffi_nv_core_checksum_method_core_restore_task() + "`");
                    }
            // send_task_changes and unsent_task_changes are distinct entries with constants 56506
            // and 18798.
            if (uniffi_nv_core_checksum_method_core_send_task_changes() != 56506) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_send_task_changes` checksum `56506`, library returned `" + uniffi_nv_core_checksum_method_core_send_task_changes() + "`");
                    }
            // set_task_title is compared with 48957. The taskcallbacks set_title entry near the
            // end is a different symbol.
            if (uniffi_nv_core_checksum_method_core_set_task_title() != 48957) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_task_title` checksum `48957`, library returned `" + uniffi_nv_core_checksum_method_core_set_task_title() + "`");
                    }
            // task_error is compared with 15838.
            if (uniffi_nv_core_checksum_method_core_task_error() != 15838) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_task_error` checksum `15838`, library returned `" + uniffi_nv_core_checksum_method_core_task_error() + "`");
                    }
            // unsent_task_changes is compared with 18798.
            if (uniffi_nv_core_checksum_method_core_unsent_task_changes() != 18798) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_unsent_task_changes` checksum `18798`, library returned `" + uniffi_nv_core_checksum_method_core_unsent_task_changes() + "`");
                    }
            // The template and push entries begin with claim_pending_template.
            if (uniffi_nv_core_checksum_method_core_claim_pending_template() != 24131) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_claim_pending_template` checksum `24131`, library returned `" + uniffi_nv_core_checksum_method_core_claim_pending_template() + "`");
                    }
            // create_page_from_template is compared with 38237.
            if (uniffi_nv_core_checksum_method_core_create_page_from_template() != 38237) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_create_page_from_template` checksum `38237`, library returned `" + uniffi_nv_core_checksum_method_core_create_page_from_template() + "`");
                    }
            // delete_template is compared with 42995.
            if (uniffi_nv_core_checksum_method_core_delete_template() != 42995) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_template` checksum `42995`, library returned `" + uniffi_nv_core_checksum_method_core_delete_template() + "`");
                    }
            // register_push_device and unregister_push_device are separate checks with constants
            // 15694 and 42028.
            if (uniffi_nv_core_checksum_method_core_register_push_device() != 15694) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_register_push_device` checksum `15694`, library returned `" + uniffi_nv_core_checksum_method_core_register_push_device() + "`");
                    }
            // save_page_as_template is compared with 17585.
            if (uniffi_nv_core_checksum_method_core_save_page_as_template() != 17585) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_save_page_as_template` checksum `17585`, library returned `" + uniffi_nv_core_checksum_method_core_save_page_as_template() + "`");
                    }
            // section_default_templates and set_section_default_template are distinct symbols with
            // constants 56726 and 31489.
            if (uniffi_nv_core_checksum_method_core_section_default_templates() != 56726) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_section_default_templates` checksum `56726`, library returned `" + uniffi_nv_core_checksum_method_core_section_default_templates() + "`");
                    }
            // set_section_default_template is compared with 31489.
            if (uniffi_nv_core_checksum_method_core_set_section_default_template() != 31489) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_section_default_template` checksum `31489`, library returned `" + uniffi_nv_core_checksum_method_core_set_section_default_template() + "`");
                    }
            // snooze_reminder is compared with 53776.
            if (uniffi_nv_core_checksum_method_core_snooze_reminder() != 53776) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_snooze_reminder` checksum `53776`, library returned `" + uniffi_nv_core_checksum_method_core_snooze_reminder() + "`");
                    }
            // templates is compared with 10067.
            if (uniffi_nv_core_checksum_method_core_templates() != 10067) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_templates` checksum `10067`, library returned `" + uniffi_nv_core_checksum_method_core_templates() + "`");
                    }
            // unregister_push_device expects 42028. editorsession_column_widths expects the same
            // number, but the two comparisons never interact.
            if (uniffi_nv_core_checksum_method_core_unregister_push_device() != 42028) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_unregister_push_device` checksum `42028`, library returned `" + uniffi_nv_core_checksum_method_core_unregister_push_device() + "`");
                    }
            // update_template is compared with 10940.
            if (uniffi_nv_core_checksum_method_core_update_template() != 10940) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_update_template` checksum `10940`, library returned `" + uniffi_nv_core_checksum_method_core_update_template() + "`");
                    }
            // use_template is compared with 61349. Passing it ends the template entries.
            if (uniffi_nv_core_checksum_method_core_use_template() != 61349) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_use_template` checksum `61349`, library returned `" + uniffi_nv_core_checksum_method_core_use_template() + "`");
                    }
            // The trash and tree-editing entries begin with cached_trashed_pages.
            if (uniffi_nv_core_checksum_method_core_cached_trashed_pages() != 10750) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_cached_trashed_pages` checksum `10750`, library returned `" + uniffi_nv_core_checksum_method_core_cached_trashed_pages() + "`");
                    }
            // copy_page and copy_section are neighbouring independent checks.
            if (uniffi_nv_core_checksum_method_core_copy_page() != 10101) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_copy_page` checksum `10101`, library returned `" + uniffi_nv_core_checksum_method_core_copy_page() + "`");
                    }
            // copy_section expects 57, the smallest constant here. A returned 570 or 5 fails just
            // the same, since only exact equality is tested.
            if (uniffi_nv_core_checksum_method_core_copy_section() != 57) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_copy_section` checksum `57`, library returned `" + uniffi_nv_core_checksum_method_core_copy_section() + "`");
                    }
            // The direct create, delete, move and rename methods follow. They are separate exports
            // from the queue_ forms checked earlier.
            if (uniffi_nv_core_checksum_method_core_create_notebook() != 32877) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_create_notebook` checksum `32877`, library returned `" + uniffi_nv_core_checksum_method_core_create_notebook() + "`");
                    }
            // create_page expects 63249, unrelated to queue_create_page's 24329.
            if (uniffi_nv_core_checksum_method_core_create_page() != 63249) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_create_page` checksum `63249`, library returned `" + uniffi_nv_core_checksum_method_core_create_page() + "`");
                    }
            // create_section is compared with 38168.
            if (uniffi_nv_core_checksum_method_core_create_section() != 38168) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_create_section` checksum `38168`, library returned `" + uniffi_nv_core_checksum_method_core_create_section() + "`");
                    }
            // delete_forever is compared with 3145.
            if (uniffi_nv_core_checksum_method_core_delete_forever() != 3145) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_forever` checksum `3145`, library returned `" + uniffi_nv_core_checksum_method_core_delete_forever() + "`");
                    }
            // delete_notebook is compared with 50841.
            if (uniffi_nv_core_checksum_method_core_delete_notebook() != 50841) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_notebook` checksum `50841`, library returned `" + uniffi_nv_core_checksum_method_core_delete_notebook() + "`");
                    }
            // delete_page is compared with 59038.
            if (uniffi_nv_core_checksum_method_core_delete_page() != 59038) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_page` checksum `59038`, library returned `" + uniffi_nv_core_checksum_method_core_delete_page() + "`");
                    }
            // delete_section is compared with 2880.
            if (uniffi_nv_core_checksum_method_core_delete_section() != 2880) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_section` checksum `2880`, library returned `" + uniffi_nv_core_checksum_method_core_delete_section() + "`");
                    }
            // empty_trash is compared with 13388.
            if (uniffi_nv_core_checksum_method_core_empty_trash() != 13388) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_empty_trash` checksum `13388`, library returned `" + uniffi_nv_core_checksum_method_core_empty_trash() + "`");
                    }
            // move_notebook expects 27260, and queue_move_notebook expected 22284. They are
            // different symbols.
            if (uniffi_nv_core_checksum_method_core_move_notebook() != 27260) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_move_notebook` checksum `27260`, library returned `" + uniffi_nv_core_checksum_method_core_move_notebook() + "`");
                    }
            // move_page is compared with 55409.
            if (uniffi_nv_core_checksum_method_core_move_page() != 55409) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_move_page` checksum `55409`, library returned `" + uniffi_nv_core_checksum_method_core_move_page() + "`");
                    }
            // move_section is compared with 14572.
            if (uniffi_nv_core_checksum_method_core_move_section() != 14572) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_move_section` checksum `14572`, library returned `" + uniffi_nv_core_checksum_method_core_move_section() + "`");
                    }
            // rename_notebook is compared with 30507.
            if (uniffi_nv_core_checksum_method_core_rename_notebook() != 30507) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_rename_notebook` checksum `30507`, library returned `" + uniffi_nv_core_checksum_method_core_rename_notebook() + "`");
                    }
            // rename_page expects 14548.
            if (uniffi_nv_core_checksum_method_core_rename_page() != 14548) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_rename_page` checksum `14548`, library returned `" + uniffi_nv_core_checksum_method_core_rename_page() + "`");
                    }
            // rename_section is compared with 29740.
            if (uniffi_nv_core_checksum_method_core_rename_section() != 29740) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_rename_section` checksum `29740`, library returned `" + uniffi_nv_core_checksum_method_core_rename_section() + "`");
                    }
            // restore_from_trash is compared with 54606.
            if (uniffi_nv_core_checksum_method_core_restore_from_trash() != 54606) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_restore_from_trash` checksum `54606`, library returned `" + uniffi_nv_core_checksum_method_core_restore_from_trash() + "`");
                    }
            // set_notebook_color and set_section_color are separate checks with constants 57661
            // and 15839.
            if (uniffi_nv_core_checksum_method_core_set_notebook_color() != 57661) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_notebook_color` checksum `57661`, library returned `" + uniffi_nv_core_checksum_method_core_set_notebook_color() + "`");
                    }
            // set_notebook_visibility is compared with 5495.
            if (uniffi_nv_core_checksum_method_core_set_notebook_visibility() != 5495) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_notebook_visibility` checksum `5495`, library returned `" + uniffi_nv_core_checksum_method_core_set_notebook_visibility() + "`");
                    }
            // set_page_icon is compared with 14903.
            if (uniffi_nv_core_checksum_method_core_set_page_icon() != 14903) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_page_icon` checksum `14903`, library returned `" + uniffi_nv_core_checksum_method_core_set_page_icon() + "`");
                    }
            // set_section_color is compared with 15839.
            if (uniffi_nv_core_checksum_method_core_set_section_color() != 15839) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_section_color` checksum `15839`, library returned `" + uniffi_nv_core_checksum_method_core_set_section_color() + "`");
                    }
            // trash expects 27229, separate from trash_tasks' 35258.
            if (uniffi_nv_core_checksum_method_core_trash() != 27229) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_trash` checksum `27229`, library returned `" + uniffi_nv_core_checksum_method_core_trash() + "`");
                    }
            // The account_ entries come next. account_completed_tasks and account_tasks are
            // separate exports with constants 36825 and 52316.
            if (uniffi_nv_core_checksum_method_core_account_completed_tasks() != 36825) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_account_completed_tasks` checksum `36825`, library returned `" + uniffi_nv_core_checksum_method_core_account_completed_tasks() + "`");
                    }
            // account_tasks is compared with 52316.
            if (uniffi_nv_core_checksum_method_core_account_tasks() != 52316) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_account_tasks` checksum `52316`, library returned `" + uniffi_nv_core_checksum_method_core_account_tasks() + "`");
                    }
            // account_tree expects 51574, and cached_account_tree below expects 43070.
            if (uniffi_nv_core_checksum_method_core_account_tree() != 51574) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_account_tree` checksum `51574`, library returned `" + uniffi_nv_core_checksum_method_core_account_tree() + "`");
                    }
            // The notebook grant entries (add, list, remove, set) are spread across the next
            // lines, each with its own constant.
            if (uniffi_nv_core_checksum_method_core_add_notebook_grant() != 53455) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_add_notebook_grant` checksum `53455`, library returned `" + uniffi_nv_core_checksum_method_core_add_notebook_grant() + "`");
                    }
            // admin_notebooks is compared with 51378.
            if (uniffi_nv_core_checksum_method_core_admin_notebooks() != 51378) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_admin_notebooks` checksum `51378`, library returned `" + uniffi_nv_core_checksum_method_core_admin_notebooks() + "`");
                    }
            // cached_account_tasks is compared with 46278.
            if (uniffi_nv_core_checksum_method_core_cached_account_tasks() != 46278) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_cached_account_tasks` checksum `46278`, library returned `" + uniffi_nv_core_checksum_method_core_cached_account_tasks() + "`");
                    }
            // cached_account_tree is compared with 43070.
            if (uniffi_nv_core_checksum_method_core_cached_account_tree() != 43070) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_cached_account_tree` checksum `43070`, library returned `" + uniffi_nv_core_checksum_method_core_cached_account_tree() + "`");
                    }
            // cached_task_audience is compared with 64037. set_task_audience and
            // create_task_with_audience are checked separately.
            if (uniffi_nv_core_checksum_method_core_cached_task_audience() != 64037) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_cached_task_audience` checksum `64037`, library returned `" + uniffi_nv_core_checksum_method_core_cached_task_audience() + "`");
                    }
            // create_task_with_audience is compared with 22643.
            if (uniffi_nv_core_checksum_method_core_create_task_with_audience() != 22643) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_create_task_with_audience` checksum `22643`, library returned `" + uniffi_nv_core_checksum_method_core_create_task_with_audience() + "`");
                    }
            // notebook_grants is compared with 4335.
            if (uniffi_nv_core_checksum_method_core_notebook_grants() != 4335) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_notebook_grants` checksum `4335`, library returned `" + uniffi_nv_core_checksum_method_core_notebook_grants() + "`");
                    }
            // remove_notebook_grant expects 65269, one of the highest constants here. Size has no
            // bearing on the test.
            if (uniffi_nv_core_checksum_method_core_remove_notebook_grant() != 65269) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_remove_notebook_grant` checksum `65269`, library returned `" + uniffi_nv_core_checksum_method_core_remove_notebook_grant() + "`");
                    }
            // resync_all is compared with 46414.
            if (uniffi_nv_core_checksum_method_core_resync_all() != 46414) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_resync_all` checksum `46414`, library returned `" + uniffi_nv_core_checksum_method_core_resync_all() + "`");
                    }
            // search_all is compared with 63204.
            if (uniffi_nv_core_checksum_method_core_search_all() != 63204) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_search_all` checksum `63204`, library returned `" + uniffi_nv_core_checksum_method_core_search_all() + "`");
                    }
            // set_default_workspace is compared with 59721.
            if (uniffi_nv_core_checksum_method_core_set_default_workspace() != 59721) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_default_workspace` checksum `59721`, library returned `" + uniffi_nv_core_checksum_method_core_set_default_workspace() + "`");
                    }
            // set_notebook_grants is compared with 19304.
            if (uniffi_nv_core_checksum_method_core_set_notebook_grants() != 19304) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_notebook_grants` checksum `19304`, library returned `" + uniffi_nv_core_checksum_method_core_set_notebook_grants() + "`");
                    }
            // set_task_audience is compared with 46522.
            if (uniffi_nv_core_checksum_method_core_set_task_audience() != 46522) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_task_audience` checksum `46522`, library returned `" + uniffi_nv_core_checksum_method_core_set_task_audience() + "`");
                    }
            // share_candidates is compared with 44843.
            if (uniffi_nv_core_checksum_method_core_share_candidates() != 44843) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_share_candidates` checksum `44843`, library returned `" + uniffi_nv_core_checksum_method_core_share_candidates() + "`");
                    }
            // sync_all is compared with 36243.
            if (uniffi_nv_core_checksum_method_core_sync_all() != 36243) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_sync_all` checksum `36243`, library returned `" + uniffi_nv_core_checksum_method_core_sync_all() + "`");
                    }
            // take_over_notebook is compared with 39309.
            if (uniffi_nv_core_checksum_method_core_take_over_notebook() != 39309) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_take_over_notebook` checksum `39309`, library returned `" + uniffi_nv_core_checksum_method_core_take_over_notebook() + "`");
                    }
            // unified_workspaces_supported is compared with 7657.
            if (uniffi_nv_core_checksum_method_core_unified_workspaces_supported() != 7657) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_unified_workspaces_supported` checksum `7657`, library returned `" + uniffi_nv_core_checksum_method_core_unified_workspaces_supported() + "`");
                    }
            // page_version and page_versions are separate entries with constants 17822 and 4434.
            if (uniffi_nv_core_checksum_method_core_page_version() != 17822) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_page_version` checksum `17822`, library returned `" + uniffi_nv_core_checksum_method_core_page_version() + "`");
                    }
            // page_versions is compared with 4434.
            if (uniffi_nv_core_checksum_method_core_page_versions() != 4434) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_page_versions` checksum `4434`, library returned `" + uniffi_nv_core_checksum_method_core_page_versions() + "`");
                    }
            // restore_version is compared with 12078.
            if (uniffi_nv_core_checksum_method_core_restore_version() != 12078) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_restore_version` checksum `12078`, library returned `" + uniffi_nv_core_checksum_method_core_restore_version() + "`");
                    }
            // activity is compared with 36172.
            if (uniffi_nv_core_checksum_method_core_activity() != 36172) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_activity` checksum `36172`, library returned `" + uniffi_nv_core_checksum_method_core_activity() + "`");
                    }
            // The team and workspace management entries follow, starting with add_team_member.
            if (uniffi_nv_core_checksum_method_core_add_team_member() != 53334) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_add_team_member` checksum `53334`, library returned `" + uniffi_nv_core_checksum_method_core_add_team_member() + "`");
                    }
            // create_team is compared with 39826.
            if (uniffi_nv_core_checksum_method_core_create_team() != 39826) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_create_team` checksum `39826`, library returned `" + uniffi_nv_core_checksum_method_core_create_team() + "`");
                    }
            // create_workspace is compared with 35524.
            if (uniffi_nv_core_checksum_method_core_create_workspace() != 35524) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_create_workspace` checksum `35524`, library returned `" + uniffi_nv_core_checksum_method_core_create_workspace() + "`");
                    }
            // delete_tag is compared with 23392.
            if (uniffi_nv_core_checksum_method_core_delete_tag() != 23392) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_tag` checksum `23392`, library returned `" + uniffi_nv_core_checksum_method_core_delete_tag() + "`");
                    }
            // delete_team is compared with 26953.
            if (uniffi_nv_core_checksum_method_core_delete_team() != 26953) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_team` checksum `26953`, library returned `" + uniffi_nv_core_checksum_method_core_delete_team() + "`");
                    }
            // delete_workspace is compared with 14909.
            if (uniffi_nv_core_checksum_method_core_delete_workspace() != 14909) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_delete_workspace` checksum `14909`, library returned `" + uniffi_nv_core_checksum_method_core_delete_workspace() + "`");
                    }
            // move_team is compared with 10297.
            if (uniffi_nv_core_checksum_method_core_move_team() != 10297) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_move_team` checksum `10297`, library returned `" + uniffi_nv_core_checksum_method_core_move_team() + "`");
                    }
            // recolor_tag and recolor_team are separate exports with constants 21948 and 27007.
            if (uniffi_nv_core_checksum_method_core_recolor_tag() != 21948) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_recolor_tag` checksum `21948`, library returned `" + uniffi_nv_core_checksum_method_core_recolor_tag() + "`");
                    }
            // recolor_team is compared with 27007.
            if (uniffi_nv_core_checksum_method_core_recolor_team() != 27007) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_recolor_team` checksum `27007`, library returned `" + uniffi_nv_core_checksum_method_core_recolor_team() + "`");
                    }
            // remove_team_member is compared with 18602.
            if (uniffi_nv_core_checksum_method_core_remove_team_member() != 18602) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_remove_team_member` checksum `18602`, library returned `" + uniffi_nv_core_checksum_method_core_remove_team_member() + "`");
                    }
            // rename_tag is compared with 60623.
            if (uniffi_nv_core_checksum_method_core_rename_tag() != 60623) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_rename_tag` checksum `60623`, library returned `" + uniffi_nv_core_checksum_method_core_rename_tag() + "`");
                    }
            // rename_team is compared with 54212.
            if (uniffi_nv_core_checksum_method_core_rename_team() != 54212) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_rename_team` checksum `54212`, library returned `" + uniffi_nv_core_checksum_method_core_rename_team() + "`");
                    }
            // rename_workspace is compared with 21880.
            if (uniffi_nv_core_checksum_method_core_rename_workspace() != 21880) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_rename_workspace` checksum `21880`, library returned `" + uniffi_nv_core_checksum_method_core_rename_workspace() + "`");
                    }
            // reorder_team is compared with 33001.
            if (uniffi_nv_core_checksum_method_core_reorder_team() != 33001) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_reorder_team` checksum `33001`, library returned `" + uniffi_nv_core_checksum_method_core_reorder_team() + "`");
                    }
            // set_team_members is compared with 2518. It is the last method_core_ entry, so
            // passing it means every core method listed above matched.
            if (uniffi_nv_core_checksum_method_core_set_team_members() != 2518) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_core_set_team_members` checksum `2518`, library returned `" + uniffi_nv_core_checksum_method_core_set_team_members() + "`");
                    }
            // Methods behind the method_livepage_ symbols start here. They are checked the same
            // way as the core methods.
            if (uniffi_nv_core_checksum_method_livepage_boxes_json() != 54469) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_boxes_json` checksum `54469`, library returned `" + uniffi_nv_core_checksum_method_livepage_boxes_json() + "`");
                    }
            // canvas_template_json is compared with 23652.
            if (uniffi_nv_core_checksum_method_livepage_canvas_template_json() != 23652) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_canvas_template_json` checksum `23652`, library returned `" + uniffi_nv_core_checksum_method_livepage_canvas_template_json() + "`");
                    }
            // duplicate_boxes is compared with 22535.
            if (uniffi_nv_core_checksum_method_livepage_duplicate_boxes() != 22535) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_duplicate_boxes` checksum `22535`, library returned `" + uniffi_nv_core_checksum_method_livepage_duplicate_boxes() + "`");
                    }
            // import_markdown_file is compared with 30441.
            if (uniffi_nv_core_checksum_method_livepage_import_markdown_file() != 30441) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_import_markdown_file` checksum `30441`, library returned `" + uniffi_nv_core_checksum_method_livepage_import_markdown_file() + "`");
                    }
            // insert_template_content is compared with 48888.
            if (uniffi_nv_core_checksum_method_livepage_insert_template_content() != 48888) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_insert_template_content` checksum `48888`, library returned `" + uniffi_nv_core_checksum_method_livepage_insert_template_content() + "`");
                    }
            // paste_boxes is compared with 52587.
            if (uniffi_nv_core_checksum_method_livepage_paste_boxes() != 52587) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_paste_boxes` checksum `52587`, library returned `" + uniffi_nv_core_checksum_method_livepage_paste_boxes() + "`");
                    }
            // livepage_bring_to_front expects 3861, while inkpagemodel_bring_to_front expects
            // 53534. The same method name on different objects gives different symbols.
            if (uniffi_nv_core_checksum_method_livepage_bring_to_front() != 3861) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_bring_to_front` checksum `3861`, library returned `" + uniffi_nv_core_checksum_method_livepage_bring_to_front() + "`");
                    }
            // livepage_create_box expects 18437, the same number used for method_core_has_store.
            // Each test compares only its own native call with its own literal, so the repeat is
            // harmless.
            if (uniffi_nv_core_checksum_method_livepage_create_box() != 18437) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_create_box` checksum `18437`, library returned `" + uniffi_nv_core_checksum_method_livepage_create_box() + "`");
                    }
            // create_box_with_id is compared with 36250, separate from create_box.
            if (uniffi_nv_core_checksum_method_livepage_create_box_with_id() != 36250) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_create_box_with_id` checksum `36250`, library returned `" + uniffi_nv_core_checksum_method_livepage_create_box_with_id() + "`");
                    }
            // delete_box and delete_box_with_content are distinct entries with constants 46034 and
            // 38783.
            if (uniffi_nv_core_checksum_method_livepage_delete_box() != 46034) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_delete_box` checksum `46034`, library returned `" + uniffi_nv_core_checksum_method_livepage_delete_box() + "`");
                    }
            // delete_box_with_content is compared with 38783.
            if (uniffi_nv_core_checksum_method_livepage_delete_box_with_content() != 38783) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_delete_box_with_content` checksum `38783`, library returned `" + uniffi_nv_core_checksum_method_livepage_delete_box_with_content() + "`");
                    }
            // move_box is compared with 55890.
            if (uniffi_nv_core_checksum_method_livepage_move_box() != 55890) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_move_box` checksum `55890`, library returned `" + uniffi_nv_core_checksum_method_livepage_move_box() + "`");
                    }
            // resize_box is compared with 15434.
            if (uniffi_nv_core_checksum_method_livepage_resize_box() != 15434) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_resize_box` checksum `15434`, library returned `" + uniffi_nv_core_checksum_method_livepage_resize_box() + "`");
                    }
            // set_page_settings is compared with 26589.
            if (uniffi_nv_core_checksum_method_livepage_set_page_settings() != 26589) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_set_page_settings` checksum `26589`, library returned `" + uniffi_nv_core_checksum_method_livepage_set_page_settings() + "`");
                    }
            // announce_presence and presence are separate checks with constants 39465 and 55067.
            if (uniffi_nv_core_checksum_method_livepage_announce_presence() != 39465) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_announce_presence` checksum `39465`, library returned `" + uniffi_nv_core_checksum_method_livepage_announce_presence() + "`");
                    }
            // livepage_apply_update expects 46344, and editorsession_apply_update expects 52881.
            // Each is verified under its own symbol.
            if (uniffi_nv_core_checksum_method_livepage_apply_update() != 46344) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_apply_update` checksum `46344`, library returned `" + uniffi_nv_core_checksum_method_livepage_apply_update() + "`");
                    }
            // clear_local_cursor and set_local_cursor are distinct entries with constants 22448
            // and 6621.
            if (uniffi_nv_core_checksum_method_livepage_clear_local_cursor() != 22448) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_clear_local_cursor` checksum `22448`, library returned `" + uniffi_nv_core_checksum_method_livepage_clear_local_cursor() + "`");
                    }
            // close is compared with 51606.
            if (uniffi_nv_core_checksum_method_livepage_close() != 51606) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_close` checksum `51606`, library returned `" + uniffi_nv_core_checksum_method_livepage_close() + "`");
                    }
            // livepage_document expects 43334, unrelated to the core page_document entries.
            if (uniffi_nv_core_checksum_method_livepage_document() != 43334) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_document` checksum `43334`, library returned `" + uniffi_nv_core_checksum_method_livepage_document() + "`");
                    }
            // info is compared with 61981.
            if (uniffi_nv_core_checksum_method_livepage_info() != 61981) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_info` checksum `61981`, library returned `" + uniffi_nv_core_checksum_method_livepage_info() + "`");
                    }
            // page_id is compared with 25635.
            if (uniffi_nv_core_checksum_method_livepage_page_id() != 25635) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_page_id` checksum `25635`, library returned `" + uniffi_nv_core_checksum_method_livepage_page_id() + "`");
                    }
            // presence is compared with 55067.
            if (uniffi_nv_core_checksum_method_livepage_presence() != 55067) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_presence` checksum `55067`, library returned `" + uniffi_nv_core_checksum_method_livepage_presence() + "`");
                    }
            // livepage_remote_cursors expects 36658, while editorsession_remote_cursors expects
            // 30941.
            if (uniffi_nv_core_checksum_method_livepage_remote_cursors() != 36658) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_remote_cursors` checksum `36658`, library returned `" + uniffi_nv_core_checksum_method_livepage_remote_cursors() + "`");
                    }
            // set_local_cursor is compared with 6621.
            if (uniffi_nv_core_checksum_method_livepage_set_local_cursor() != 6621) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_set_local_cursor` checksum `6621`, library returned `" + uniffi_nv_core_checksum_method_livepage_set_local_cursor() + "`");
                    }
            // unsent_updates is compared with 39008.
            if (uniffi_nv_core_checksum_method_livepage_unsent_updates() != 39008) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_unsent_updates` checksum `39008`, library returned `" + uniffi_nv_core_checksum_method_livepage_unsent_updates() + "`");
                    }
            // The livepage ink entries follow. add_ink_stroke and add_ink_stroke_from_samples are
            // separate exports with constants 10069 and 51277.
            if (uniffi_nv_core_checksum_method_livepage_add_ink_stroke() != 10069) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_add_ink_stroke` checksum `10069`, library returned `" + uniffi_nv_core_checksum_method_livepage_add_ink_stroke() + "`");
                    }
            // add_ink_stroke_from_samples is compared with 51277.
            if (uniffi_nv_core_checksum_method_livepage_add_ink_stroke_from_samples() != 51277) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_add_ink_stroke_from_samples` checksum `51277`, library returned `" + uniffi_nv_core_checksum_method_livepage_add_ink_stroke_from_samples() + "`");
                    }
            // delete_ink_strokes is compared with 16534.
            if (uniffi_nv_core_checksum_method_livepage_delete_ink_strokes() != 16534) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_delete_ink_strokes` checksum `16534`, library returned `" + uniffi_nv_core_checksum_method_livepage_delete_ink_strokes() + "`");
                    }
            // erase_ink is compared with 16870.
            if (uniffi_nv_core_checksum_method_livepage_erase_ink() != 16870) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_erase_ink` checksum `16870`, library returned `" + uniffi_nv_core_checksum_method_livepage_erase_ink() + "`");
                    }
            // ink_can_redo and ink_can_undo are distinct from the plain can_redo and can_undo
            // methods of livepage checked a few entries below.
            if (uniffi_nv_core_checksum_method_livepage_ink_can_redo() != 6672) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_ink_can_redo` checksum `6672`, library returned `" + uniffi_nv_core_checksum_method_livepage_ink_can_redo() + "`");
                    }
            // ink_can_undo is compared with 10739.
            if (uniffi_nv_core_checksum_method_livepage_ink_can_undo() != 10739) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_ink_can_undo` checksum `10739`, library returned `" + uniffi_nv_core_checksum_method_livepage_ink_can_undo() + "`");
                    }
            // The ink_hit_ trio (lasso, path, point) is checked one symbol at a time, separately
            // from the inkpagemodel hit_ entries later.
            if (uniffi_nv_core_checksum_method_livepage_ink_hit_lasso() != 18499) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_ink_hit_lasso` checksum `18499`, library returned `" + uniffi_nv_core_checksum_method_livepage_ink_hit_lasso() + "`");
                    }
            // ink_hit_path is compared with 33284.
            if (uniffi_nv_core_checksum_method_livepage_ink_hit_path() != 33284) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_ink_hit_path` checksum `33284`, library returned `" + uniffi_nv_core_checksum_method_livepage_ink_hit_path() + "`");
                    }
            // ink_hit_point is compared with 42979.
            if (uniffi_nv_core_checksum_method_livepage_ink_hit_point() != 42979) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_ink_hit_point` checksum `42979`, library returned `" + uniffi_nv_core_checksum_method_livepage_ink_hit_point() + "`");
                    }
            // ink_outline expects 34583, and outline below expects 22906. They are different
            // methods.
            if (uniffi_nv_core_checksum_method_livepage_ink_outline() != 34583) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_ink_outline` checksum `34583`, library returned `" + uniffi_nv_core_checksum_method_livepage_ink_outline() + "`");
                    }
            // ink_redo is compared with 63781.
            if (uniffi_nv_core_checksum_method_livepage_ink_redo() != 63781) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_ink_redo` checksum `63781`, library returned `" + uniffi_nv_core_checksum_method_livepage_ink_redo() + "`");
                    }
            // ink_strokes is compared with 4074.
            if (uniffi_nv_core_checksum_method_livepage_ink_strokes() != 4074) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_ink_strokes` checksum `4074`, library returned `" + uniffi_nv_core_checksum_method_livepage_ink_strokes() + "`");
                    }
            // ink_undo is compared with 43667.
            if (uniffi_nv_core_checksum_method_livepage_ink_undo() != 43667) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_ink_undo` checksum `43667`, library returned `" + uniffi_nv_core_checksum_method_livepage_ink_undo() + "`");
                    }
            // move_ink_strokes is compared with 64606.
            if (uniffi_nv_core_checksum_method_livepage_move_ink_strokes() != 64606) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_move_ink_strokes` checksum `64606`, library returned `" + uniffi_nv_core_checksum_method_livepage_move_ink_strokes() + "`");
                    }
            // commit_ink_edit is compared with 16233.
            if (uniffi_nv_core_checksum_method_livepage_commit_ink_edit() != 16233) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_commit_ink_edit` checksum `16233`, library returned `" + uniffi_nv_core_checksum_method_livepage_commit_ink_edit() + "`");
                    }
            // ink_model is compared with 34177.
            if (uniffi_nv_core_checksum_method_livepage_ink_model() != 34177) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_ink_model` checksum `34177`, library returned `" + uniffi_nv_core_checksum_method_livepage_ink_model() + "`");
                    }
            // livepage can_redo expects 37475. editorsession and inkpagemodel have their own
            // can_redo entries with other constants.
            if (uniffi_nv_core_checksum_method_livepage_can_redo() != 37475) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_can_redo` checksum `37475`, library returned `" + uniffi_nv_core_checksum_method_livepage_can_redo() + "`");
                    }
            // can_undo is compared with 52052.
            if (uniffi_nv_core_checksum_method_livepage_can_undo() != 52052) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_can_undo` checksum `52052`, library returned `" + uniffi_nv_core_checksum_method_livepage_can_undo() + "`");
                    }
            // link_undo_steps is compared with 32600.
            if (uniffi_nv_core_checksum_method_livepage_link_undo_steps() != 32600) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_link_undo_steps` checksum `32600`, library returned `" + uniffi_nv_core_checksum_method_livepage_link_undo_steps() + "`");
                    }
            // redo is compared with 24861.
            if (uniffi_nv_core_checksum_method_livepage_redo() != 24861) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_redo` checksum `24861`, library returned `" + uniffi_nv_core_checksum_method_livepage_redo() + "`");
                    }
            // undo is compared with 56491.
            if (uniffi_nv_core_checksum_method_livepage_undo() != 56491) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_undo` checksum `56491`, library returned `" + uniffi_nv_core_checksum_method_livepage_undo() + "`");
                    }
            // outline is compared with 22906. It is the last livepage entry.
            if (uniffi_nv_core_checksum_method_livepage_outline() != 22906) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepage_outline` checksum `22906`, library returned `" + uniffi_nv_core_checksum_method_livepage_outline() + "`");
                    }
            // livepagelistener entries are checked in the same sequence and form as the object
            // methods, so a disagreement about their signatures is caught here too.
            if (uniffi_nv_core_checksum_method_livepagelistener_on_status() != 53535) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepagelistener_on_status` checksum `53535`, library returned `" + uniffi_nv_core_checksum_method_livepagelistener_on_status() + "`");
                    }
            // livepagelistener on_change is compared with 13206.
            if (uniffi_nv_core_checksum_method_livepagelistener_on_change() != 13206) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_livepagelistener_on_change` checksum `13206`, library returned `" + uniffi_nv_core_checksum_method_livepagelistener_on_change() + "`");
                    }
            // pagelistener on_status expects 53749, and livepagelistener on_status expects 53535.
            // The two symbols are verified independently.
            if (uniffi_nv_core_checksum_method_pagelistener_on_status() != 53749) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_pagelistener_on_status` checksum `53749`, library returned `" + uniffi_nv_core_checksum_method_pagelistener_on_status() + "`");
                    }
            // pagelistener on_change expects 35461, unrelated to livepagelistener on_change's
            // 13206.
            if (uniffi_nv_core_checksum_method_pagelistener_on_change() != 35461) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_pagelistener_on_change` checksum `35461`, library returned `" + uniffi_nv_core_checksum_method_pagelistener_on_change() + "`");
                    }
            // Methods behind the method_editorsession_ symbols start here.
            if (uniffi_nv_core_checksum_method_editorsession_add_subtask() != 7802) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_add_subtask` checksum `7802`, library returned `" + uniffi_nv_core_checksum_method_editorsession_add_subtask() + "`");
                    }
            // editorsession_apply_update is compared with 52881.
            if (uniffi_nv_core_checksum_method_editorsession_apply_update() != 52881) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_apply_update` checksum `52881`, library returned `" + uniffi_nv_core_checksum_method_editorsession_apply_update() + "`");
                    }
            // block_extent is compared with 10621.
            if (uniffi_nv_core_checksum_method_editorsession_block_extent() != 10621) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_block_extent` checksum `10621`, library returned `" + uniffi_nv_core_checksum_method_editorsession_block_extent() + "`");
                    }
            // box_task_ids is compared with 24201.
            if (uniffi_nv_core_checksum_method_editorsession_box_task_ids() != 24201) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_box_task_ids` checksum `24201`, library returned `" + uniffi_nv_core_checksum_method_editorsession_box_task_ids() + "`");
                    }
            // editorsession can_redo expects 43030, which differs from the livepage and
            // inkpagemodel forms.
            if (uniffi_nv_core_checksum_method_editorsession_can_redo() != 43030) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_can_redo` checksum `43030`, library returned `" + uniffi_nv_core_checksum_method_editorsession_can_redo() + "`");
                    }
            // can_undo is compared with 38123.
            if (uniffi_nv_core_checksum_method_editorsession_can_undo() != 38123) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_can_undo` checksum `38123`, library returned `" + uniffi_nv_core_checksum_method_editorsession_can_undo() + "`");
                    }
            // The composition entries (cancel, commit, finish, set) are spread through the list,
            // each with its own constant.
            if (uniffi_nv_core_checksum_method_editorsession_cancel_composition() != 11824) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_cancel_composition` checksum `11824`, library returned `" + uniffi_nv_core_checksum_method_editorsession_cancel_composition() + "`");
                    }
            // checklist_item_to_subtask and task_to_checklist_item are separate checks with
            // constants 34212 and 40444.
            if (uniffi_nv_core_checksum_method_editorsession_checklist_item_to_subtask() != 34212) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_checklist_item_to_subtask` checksum `34212`, library returned `" + uniffi_nv_core_checksum_method_editorsession_checklist_item_to_subtask() + "`");
                    }
            // code_language and code_languages are distinct symbols with constants 34791 and
            // 11869.
            if (uniffi_nv_core_checksum_method_editorsession_code_language() != 34791) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_code_language` checksum `34791`, library returned `" + uniffi_nv_core_checksum_method_editorsession_code_language() + "`");
                    }
            // code_languages is compared with 11869.
            if (uniffi_nv_core_checksum_method_editorsession_code_languages() != 11869) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_code_languages` checksum `11869`, library returned `" + uniffi_nv_core_checksum_method_editorsession_code_languages() + "`");
                    }
            // column_widths expects 42028, the same number used for
            // method_core_unregister_push_device. Each check reads only its own symbol, so the
            // repeat has no effect.
            if (uniffi_nv_core_checksum_method_editorsession_column_widths() != 42028) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_column_widths` checksum `42028`, library returned `" + uniffi_nv_core_checksum_method_editorsession_column_widths() + "`");
                    }
            // command is compared with 57285.
            if (uniffi_nv_core_checksum_method_editorsession_command() != 57285) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_command` checksum `57285`, library returned `" + uniffi_nv_core_checksum_method_editorsession_command() + "`");
                    }
            // commit_composition is compared with 37556.
            if (uniffi_nv_core_checksum_method_editorsession_commit_composition() != 37556) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_commit_composition` checksum `37556`, library returned `" + uniffi_nv_core_checksum_method_editorsession_commit_composition() + "`");
                    }
            // copy and copy_block are separate entries with constants 50033 and 9753.
            if (uniffi_nv_core_checksum_method_editorsession_copy() != 50033) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_copy` checksum `50033`, library returned `" + uniffi_nv_core_checksum_method_editorsession_copy() + "`");
                    }
            // copy_block is compared with 9753.
            if (uniffi_nv_core_checksum_method_editorsession_copy_block() != 9753) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_copy_block` checksum `9753`, library returned `" + uniffi_nv_core_checksum_method_editorsession_copy_block() + "`");
                    }
            // cut is compared with 17766.
            if (uniffi_nv_core_checksum_method_editorsession_cut() != 17766) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_cut` checksum `17766`, library returned `" + uniffi_nv_core_checksum_method_editorsession_cut() + "`");
                    }
            // dismiss_suggestion is compared with 5679.
            if (uniffi_nv_core_checksum_method_editorsession_dismiss_suggestion() != 5679) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_dismiss_suggestion` checksum `5679`, library returned `" + uniffi_nv_core_checksum_method_editorsession_dismiss_suggestion() + "`");
                    }
            // drop_task_lines is compared with 53098.
            if (uniffi_nv_core_checksum_method_editorsession_drop_task_lines() != 53098) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_drop_task_lines` checksum `53098`, library returned `" + uniffi_nv_core_checksum_method_editorsession_drop_task_lines() + "`");
                    }
            // encode_update_since is compared with 45107.
            if (uniffi_nv_core_checksum_method_editorsession_encode_update_since() != 45107) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_encode_update_since` checksum `45107`, library returned `" + uniffi_nv_core_checksum_method_editorsession_encode_update_since() + "`");
                    }
            // finish_composition is compared with 23105.
            if (uniffi_nv_core_checksum_method_editorsession_finish_composition() != 23105) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_finish_composition` checksum `23105`, library returned `" + uniffi_nv_core_checksum_method_editorsession_finish_composition() + "`");
                    }
            // insert_block_at is compared with 26361.
            if (uniffi_nv_core_checksum_method_editorsession_insert_block_at() != 26361) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_insert_block_at` checksum `26361`, library returned `" + uniffi_nv_core_checksum_method_editorsession_insert_block_at() + "`");
                    }
            // insert_markdown is compared with 47228.
            if (uniffi_nv_core_checksum_method_editorsession_insert_markdown() != 47228) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_insert_markdown` checksum `47228`, library returned `" + uniffi_nv_core_checksum_method_editorsession_insert_markdown() + "`");
                    }
            // insert_task_links is compared with 42496.
            if (uniffi_nv_core_checksum_method_editorsession_insert_task_links() != 42496) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_insert_task_links` checksum `42496`, library returned `" + uniffi_nv_core_checksum_method_editorsession_insert_task_links() + "`");
                    }
            // insert_text is compared with 33097.
            if (uniffi_nv_core_checksum_method_editorsession_insert_text() != 33097) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_insert_text` checksum `33097`, library returned `" + uniffi_nv_core_checksum_method_editorsession_insert_text() + "`");
                    }
            // key is compared with 9673.
            if (uniffi_nv_core_checksum_method_editorsession_key() != 9673) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_key` checksum `9673`, library returned `" + uniffi_nv_core_checksum_method_editorsession_key() + "`");
                    }
            // line_drop, line_drop_rows and line_drop_spots are three methods here. They are
            // separate from the three line_drop_ free functions at the top.
            if (uniffi_nv_core_checksum_method_editorsession_line_drop() != 4913) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_line_drop` checksum `4913`, library returned `" + uniffi_nv_core_checksum_method_editorsession_line_drop() + "`");
                    }
            // line_drop_rows is compared with 12820.
            if (uniffi_nv_core_checksum_method_editorsession_line_drop_rows() != 12820) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_line_drop_rows` checksum `12820`, library returned `" + uniffi_nv_core_checksum_method_editorsession_line_drop_rows() + "`");
                    }
            // line_drop_spots is compared with 20547.
            if (uniffi_nv_core_checksum_method_editorsession_line_drop_spots() != 20547) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_line_drop_spots` checksum `20547`, library returned `" + uniffi_nv_core_checksum_method_editorsession_line_drop_spots() + "`");
                    }
            // move_block is compared with 50064.
            if (uniffi_nv_core_checksum_method_editorsession_move_block() != 50064) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_move_block` checksum `50064`, library returned `" + uniffi_nv_core_checksum_method_editorsession_move_block() + "`");
                    }
            // move_suggestion_highlight is compared with 36411.
            if (uniffi_nv_core_checksum_method_editorsession_move_suggestion_highlight() != 36411) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_move_suggestion_highlight` checksum `36411`, library returned `" + uniffi_nv_core_checksum_method_editorsession_move_suggestion_highlight() + "`");
                    }
            // paste and paste_fragment_json are separate checks with constants 5864 and 38190.
            if (uniffi_nv_core_checksum_method_editorsession_paste() != 5864) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_paste` checksum `5864`, library returned `" + uniffi_nv_core_checksum_method_editorsession_paste() + "`");
                    }
            // paste_fragment_json is compared with 38190.
            if (uniffi_nv_core_checksum_method_editorsession_paste_fragment_json() != 38190) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_paste_fragment_json` checksum `38190`, library returned `" + uniffi_nv_core_checksum_method_editorsession_paste_fragment_json() + "`");
                    }
            // The pick_ entries follow, each compared with its own constant. A mismatch in
            // pick_add stops the method before any later pick_ entry is queried.
            if (uniffi_nv_core_checksum_method_editorsession_pick_add() != 63357) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_add` checksum `63357`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_add() + "`");
                    }
            // pick_clear is compared with 49165.
            if (uniffi_nv_core_checksum_method_editorsession_pick_clear() != 49165) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_clear` checksum `49165`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_clear() + "`");
                    }
            // pick_click is compared with 2991.
            if (uniffi_nv_core_checksum_method_editorsession_pick_click() != 2991) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_click` checksum `2991`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_click() + "`");
                    }
            // pick_commit_selection is compared with 20094.
            if (uniffi_nv_core_checksum_method_editorsession_pick_commit_selection() != 20094) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_commit_selection` checksum `20094`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_commit_selection() + "`");
                    }
            // pick_copy is compared with 57934.
            if (uniffi_nv_core_checksum_method_editorsession_pick_copy() != 57934) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_copy` checksum `57934`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_copy() + "`");
                    }
            // pick_count is compared with 27793.
            if (uniffi_nv_core_checksum_method_editorsession_pick_count() != 27793) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_count` checksum `27793`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_count() + "`");
                    }
            // pick_cut is compared with 56098.
            if (uniffi_nv_core_checksum_method_editorsession_pick_cut() != 56098) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_cut` checksum `56098`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_cut() + "`");
                    }
            // pick_delete is compared with 2892.
            if (uniffi_nv_core_checksum_method_editorsession_pick_delete() != 2892) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_delete` checksum `2892`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_delete() + "`");
                    }
            // pick_hit is compared with 53173.
            if (uniffi_nv_core_checksum_method_editorsession_pick_hit() != 53173) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_hit` checksum `53173`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_hit() + "`");
                    }
            // pick_indent and pick_outdent are distinct entries with constants 29022 and 54043.
            if (uniffi_nv_core_checksum_method_editorsession_pick_indent() != 29022) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_indent` checksum `29022`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_indent() + "`");
                    }
            // pick_line and pick_toggle_line are separate checks with constants 41961 and 17543.
            if (uniffi_nv_core_checksum_method_editorsession_pick_line() != 41961) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_line` checksum `41961`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_line() + "`");
                    }
            // pick_move and pick_move_to are distinct symbols with constants 43925 and 60542.
            if (uniffi_nv_core_checksum_method_editorsession_pick_move() != 43925) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_move` checksum `43925`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_move() + "`");
                    }
            // pick_move_to is compared with 60542.
            if (uniffi_nv_core_checksum_method_editorsession_pick_move_to() != 60542) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_move_to` checksum `60542`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_move_to() + "`");
                    }
            // pick_outdent is compared with 54043.
            if (uniffi_nv_core_checksum_method_editorsession_pick_outdent() != 54043) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_outdent` checksum `54043`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_outdent() + "`");
                    }
            // pick_ranges is compared with 53298.
            if (uniffi_nv_core_checksum_method_editorsession_pick_ranges() != 53298) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_ranges` checksum `53298`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_ranges() + "`");
                    }
            // pick_suggestion is compared with 35069.
            if (uniffi_nv_core_checksum_method_editorsession_pick_suggestion() != 35069) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_suggestion` checksum `35069`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_suggestion() + "`");
                    }
            // pick_text is compared with 39514.
            if (uniffi_nv_core_checksum_method_editorsession_pick_text() != 39514) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_text` checksum `39514`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_text() + "`");
                    }
            // pick_toggle_line is compared with 17543.
            if (uniffi_nv_core_checksum_method_editorsession_pick_toggle_line() != 17543) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pick_toggle_line` checksum `17543`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pick_toggle_line() + "`");
                    }
            // picks expects 43000, and take_picks expects 23813. The two are checked at different
            // points.
            if (uniffi_nv_core_checksum_method_editorsession_picks() != 43000) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_picks` checksum `43000`, library returned `" + uniffi_nv_core_checksum_method_editorsession_picks() + "`");
                    }
            // pos_to_view_offset and view_offset_to_pos are separate entries with constants 4381
            // and 54958.
            if (uniffi_nv_core_checksum_method_editorsession_pos_to_view_offset() != 4381) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_pos_to_view_offset` checksum `4381`, library returned `" + uniffi_nv_core_checksum_method_editorsession_pos_to_view_offset() + "`");
                    }
            // redo is compared with 15562.
            if (uniffi_nv_core_checksum_method_editorsession_redo() != 15562) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_redo` checksum `15562`, library returned `" + uniffi_nv_core_checksum_method_editorsession_redo() + "`");
                    }
            // remote_cursors and set_remote_cursors are distinct symbols with constants 30941 and
            // 53424.
            if (uniffi_nv_core_checksum_method_editorsession_remote_cursors() != 30941) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_remote_cursors` checksum `30941`, library returned `" + uniffi_nv_core_checksum_method_editorsession_remote_cursors() + "`");
                    }
            // replace_range and replace_view_range are separate checks with constants 19368 and
            // 53589.
            if (uniffi_nv_core_checksum_method_editorsession_replace_range() != 19368) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_replace_range` checksum `19368`, library returned `" + uniffi_nv_core_checksum_method_editorsession_replace_range() + "`");
                    }
            // replace_view_range is compared with 53589.
            if (uniffi_nv_core_checksum_method_editorsession_replace_view_range() != 53589) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_replace_view_range` checksum `53589`, library returned `" + uniffi_nv_core_checksum_method_editorsession_replace_view_range() + "`");
                    }
            // revision is compared with 37347.
            if (uniffi_nv_core_checksum_method_editorsession_revision() != 37347) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_revision` checksum `37347`, library returned `" + uniffi_nv_core_checksum_method_editorsession_revision() + "`");
                    }
            // select_node is compared with 55138.
            if (uniffi_nv_core_checksum_method_editorsession_select_node() != 55138) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_select_node` checksum `55138`, library returned `" + uniffi_nv_core_checksum_method_editorsession_select_node() + "`");
                    }
            // selected_task_ids is compared with 64642.
            if (uniffi_nv_core_checksum_method_editorsession_selected_task_ids() != 64642) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_selected_task_ids` checksum `64642`, library returned `" + uniffi_nv_core_checksum_method_editorsession_selected_task_ids() + "`");
                    }
            // selection_json is compared with 29621.
            if (uniffi_nv_core_checksum_method_editorsession_selection_json() != 29621) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_selection_json` checksum `29621`, library returned `" + uniffi_nv_core_checksum_method_editorsession_selection_json() + "`");
                    }
            // set_composition is compared with 5624. The other composition entries have already
            // matched by this point.
            if (uniffi_nv_core_checksum_method_editorsession_set_composition() != 5624) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_set_composition` checksum `5624`, library returned `" + uniffi_nv_core_checksum_method_editorsession_set_composition() + "`");
                    }
            // set_remote_cursors is compared with 53424.
            if (uniffi_nv_core_checksum_method_editorsession_set_remote_cursors() != 53424) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_set_remote_cursors` checksum `53424`, library returned `" + uniffi_nv_core_checksum_method_editorsession_set_remote_cursors() + "`");
                    }
            // set_selection and set_view_selection are distinct entries with constants 48130 and
            // 26110.
            if (uniffi_nv_core_checksum_method_editorsession_set_selection() != 48130) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_set_selection` checksum `48130`, library returned `" + uniffi_nv_core_checksum_method_editorsession_set_selection() + "`");
                    }
            // set_view_selection is compared with 26110.
            if (uniffi_nv_core_checksum_method_editorsession_set_view_selection() != 26110) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_set_view_selection` checksum `26110`, library returned `" + uniffi_nv_core_checksum_method_editorsession_set_view_selection() + "`");
                    }
            // state, state_vector, table_state and view_state are four separate entries, each with
            // its own constant.
            if (uniffi_nv_core_checksum_method_editorsession_state() != 60735) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_state` checksum `60735`, library returned `" + uniffi_nv_core_checksum_method_editorsession_state() + "`");
                    }
            // state_vector is compared with 54468.
            if (uniffi_nv_core_checksum_method_editorsession_state_vector() != 54468) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_state_vector` checksum `54468`, library returned `" + uniffi_nv_core_checksum_method_editorsession_state_vector() + "`");
                    }
            // table_state is compared with 53019.
            if (uniffi_nv_core_checksum_method_editorsession_table_state() != 53019) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_table_state` checksum `53019`, library returned `" + uniffi_nv_core_checksum_method_editorsession_table_state() + "`");
                    }
            // take_block is compared with 11537.
            if (uniffi_nv_core_checksum_method_editorsession_take_block() != 11537) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_take_block` checksum `11537`, library returned `" + uniffi_nv_core_checksum_method_editorsession_take_block() + "`");
                    }
            // take_picks is compared with 23813.
            if (uniffi_nv_core_checksum_method_editorsession_take_picks() != 23813) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_take_picks` checksum `23813`, library returned `" + uniffi_nv_core_checksum_method_editorsession_take_picks() + "`");
                    }
            // The task_pick_ entries (all, clear, extend, toggle) are checked one at a time,
            // separately from the pick_ group above.
            if (uniffi_nv_core_checksum_method_editorsession_task_pick_all() != 48176) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_task_pick_all` checksum `48176`, library returned `" + uniffi_nv_core_checksum_method_editorsession_task_pick_all() + "`");
                    }
            // task_pick_clear is compared with 43368.
            if (uniffi_nv_core_checksum_method_editorsession_task_pick_clear() != 43368) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_task_pick_clear` checksum `43368`, library returned `" + uniffi_nv_core_checksum_method_editorsession_task_pick_clear() + "`");
                    }
            // task_pick_extend is compared with 60142.
            if (uniffi_nv_core_checksum_method_editorsession_task_pick_extend() != 60142) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_task_pick_extend` checksum `60142`, library returned `" + uniffi_nv_core_checksum_method_editorsession_task_pick_extend() + "`");
                    }
            // task_pick_toggle is compared with 43598.
            if (uniffi_nv_core_checksum_method_editorsession_task_pick_toggle() != 43598) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_task_pick_toggle` checksum `43598`, library returned `" + uniffi_nv_core_checksum_method_editorsession_task_pick_toggle() + "`");
                    }
            // task_picks is compared with 60590.
            if (uniffi_nv_core_checksum_method_editorsession_task_picks() != 60590) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_task_picks` checksum `60590`, library returned `" + uniffi_nv_core_checksum_method_editorsession_task_picks() + "`");
                    }
            // task_place is compared with 1630.
            if (uniffi_nv_core_checksum_method_editorsession_task_place() != 1630) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_task_place` checksum `1630`, library returned `" + uniffi_nv_core_checksum_method_editorsession_task_place() + "`");
                    }
            // task_to_checklist_item is compared with 40444.
            if (uniffi_nv_core_checksum_method_editorsession_task_to_checklist_item() != 40444) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_task_to_checklist_item` checksum `40444`, library returned `" + uniffi_nv_core_checksum_method_editorsession_task_to_checklist_item() + "`");
                    }
            // text_for_view is compared with 59451.
            if (uniffi_nv_core_checksum_method_editorsession_text_for_view() != 59451) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_text_for_view` checksum `59451`, library returned `" + uniffi_nv_core_checksum_method_editorsession_text_for_view() + "`");
                    }
            // undo is compared with 19562.
            if (uniffi_nv_core_checksum_method_editorsession_undo() != 19562) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_undo` checksum `19562`, library returned `" + uniffi_nv_core_checksum_method_editorsession_undo() + "`");
                    }
            // view_offset_to_pos is compared with 54958.
            if (uniffi_nv_core_checksum_method_editorsession_view_offset_to_pos() != 54958) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_view_offset_to_pos` checksum `54958`, library returned `" + uniffi_nv_core_checksum_method_editorsession_view_offset_to_pos() + "`");
                    }
            // view_render is compared with 3123.
            if (uniffi_nv_core_checksum_method_editorsession_view_render() != 3123) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_view_render` checksum `3123`, library returned `" + uniffi_nv_core_checksum_method_editorsession_view_render() + "`");
                    }
            // view_selection is compared with 19716.
            if (uniffi_nv_core_checksum_method_editorsession_view_selection() != 19716) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_view_selection` checksum `19716`, library returned `" + uniffi_nv_core_checksum_method_editorsession_view_selection() + "`");
                    }
            // view_state is compared with 6255. It is the last editorsession method entry.
            if (uniffi_nv_core_checksum_method_editorsession_view_state() != 6255) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_editorsession_view_state` checksum `6255`, library returned `" + uniffi_nv_core_checksum_method_editorsession_view_state() + "`");
                    }
            // The taskcallbacks entries are checked next, in the same form as the object methods.
            // new_id here expects 14046, unrelated to the free function new_task_id.
            if (uniffi_nv_core_checksum_method_taskcallbacks_new_id() != 14046) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_taskcallbacks_new_id` checksum `14046`, library returned `" + uniffi_nv_core_checksum_method_taskcallbacks_new_id() + "`");
                    }
            // create is compared with 47404.
            if (uniffi_nv_core_checksum_method_taskcallbacks_create() != 47404) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_taskcallbacks_create` checksum `47404`, library returned `" + uniffi_nv_core_checksum_method_taskcallbacks_create() + "`");
                    }
            // delete is compared with 21483.
            if (uniffi_nv_core_checksum_method_taskcallbacks_delete() != 21483) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_taskcallbacks_delete` checksum `21483`, library returned `" + uniffi_nv_core_checksum_method_taskcallbacks_delete() + "`");
                    }
            // restore is compared with 52854.
            if (uniffi_nv_core_checksum_method_taskcallbacks_restore() != 52854) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_taskcallbacks_restore` checksum `52854`, library returned `" + uniffi_nv_core_checksum_method_taskcallbacks_restore() + "`");
                    }
            // title and set_title are separate entries with constants 1154 and 51701.
            if (uniffi_nv_core_checksum_method_taskcallbacks_title() != 1154) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_taskcallbacks_title` checksum `1154`, library returned `" + uniffi_nv_core_checksum_method_taskcallbacks_title() + "`");
                    }
            // set_title is compared with 51701.
            if (uniffi_nv_core_checksum_method_taskcallbacks_set_title() != 51701) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_taskcallbacks_set_title` checksum `51701`, library returned `" + uniffi_nv_core_checksum_method_taskcallbacks_set_title() + "`");
                    }
            // The synclistener entries follow. on_ids_remapped is compared with 57059.
            if (uniffi_nv_core_checksum_method_synclistener_on_ids_remapped() != 57059) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_synclistener_on_ids_remapped` checksum `57059`, library returned `" + uniffi_nv_core_checksum_method_synclistener_on_ids_remapped() + "`");
                    }
            // on_offline_changed is compared with 6910.
            if (uniffi_nv_core_checksum_method_synclistener_on_offline_changed() != 6910) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_synclistener_on_offline_changed` checksum `6910`, library returned `" + uniffi_nv_core_checksum_method_synclistener_on_offline_changed() + "`");
                    }
            // Methods behind the method_inkstrokebuilder_ symbols start here. held_shape is
            // compared with 39815.
            if (uniffi_nv_core_checksum_method_inkstrokebuilder_held_shape() != 39815) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkstrokebuilder_held_shape` checksum `39815`, library returned `" + uniffi_nv_core_checksum_method_inkstrokebuilder_held_shape() + "`");
                    }
            // point_count is compared with 41987.
            if (uniffi_nv_core_checksum_method_inkstrokebuilder_point_count() != 41987) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkstrokebuilder_point_count` checksum `41987`, library returned `" + uniffi_nv_core_checksum_method_inkstrokebuilder_point_count() + "`");
                    }
            // preview is compared with 38954.
            if (uniffi_nv_core_checksum_method_inkstrokebuilder_preview() != 38954) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkstrokebuilder_preview` checksum `38954`, library returned `" + uniffi_nv_core_checksum_method_inkstrokebuilder_preview() + "`");
                    }
            // push and push_many are distinct entries with constants 46517 and 4730.
            if (uniffi_nv_core_checksum_method_inkstrokebuilder_push() != 46517) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkstrokebuilder_push` checksum `46517`, library returned `" + uniffi_nv_core_checksum_method_inkstrokebuilder_push() + "`");
                    }
            // push_many is compared with 4730.
            if (uniffi_nv_core_checksum_method_inkstrokebuilder_push_many() != 4730) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkstrokebuilder_push_many` checksum `4730`, library returned `" + uniffi_nv_core_checksum_method_inkstrokebuilder_push_many() + "`");
                    }
            // snap_shape is compared with 53195. It is the last inkstrokebuilder method entry.
            if (uniffi_nv_core_checksum_method_inkstrokebuilder_snap_shape() != 53195) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkstrokebuilder_snap_shape` checksum `53195`, library returned `" + uniffi_nv_core_checksum_method_inkstrokebuilder_snap_shape() + "`");
                    }
            // Methods behind the method_inkpagemodel_ symbols start here. add_from_samples is
            // compared with 53303.
            if (uniffi_nv_core_checksum_method_inkpagemodel_add_from_samples() != 53303) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_add_from_samples` checksum `53303`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_add_from_samples() + "`");
                    }
            // apply_remote is compared with 52878.
            if (uniffi_nv_core_checksum_method_inkpagemodel_apply_remote() != 52878) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_apply_remote` checksum `52878`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_apply_remote() + "`");
                    }
            // blobs is compared with 16148.
            if (uniffi_nv_core_checksum_method_inkpagemodel_blobs() != 16148) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_blobs` checksum `16148`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_blobs() + "`");
                    }
            // inkpagemodel bring_to_front expects 53534, unrelated to livepage's 3861.
            if (uniffi_nv_core_checksum_method_inkpagemodel_bring_to_front() != 53534) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_bring_to_front` checksum `53534`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_bring_to_front() + "`");
                    }
            // inkpagemodel can_redo expects 10375, separate from the livepage and editorsession
            // forms.
            if (uniffi_nv_core_checksum_method_inkpagemodel_can_redo() != 10375) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_can_redo` checksum `10375`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_can_redo() + "`");
                    }
            // can_undo is compared with 52441.
            if (uniffi_nv_core_checksum_method_inkpagemodel_can_undo() != 52441) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_can_undo` checksum `52441`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_can_undo() + "`");
                    }
            // commit is compared with 43129.
            if (uniffi_nv_core_checksum_method_inkpagemodel_commit() != 43129) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_commit` checksum `43129`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_commit() + "`");
                    }
            // copy is compared with 62154.
            if (uniffi_nv_core_checksum_method_inkpagemodel_copy() != 62154) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_copy` checksum `62154`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_copy() + "`");
                    }
            // delete is compared with 11905.
            if (uniffi_nv_core_checksum_method_inkpagemodel_delete() != 11905) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_delete` checksum `11905`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_delete() + "`");
                    }
            // draw_list is compared with 3998.
            if (uniffi_nv_core_checksum_method_inkpagemodel_draw_list() != 3998) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_draw_list` checksum `3998`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_draw_list() + "`");
                    }
            // duplicate is compared with 57010.
            if (uniffi_nv_core_checksum_method_inkpagemodel_duplicate() != 57010) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_duplicate` checksum `57010`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_duplicate() + "`");
                    }
            // erase is compared with 43703.
            if (uniffi_nv_core_checksum_method_inkpagemodel_erase() != 43703) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_erase` checksum `43703`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_erase() + "`");
                    }
            // The inkpagemodel hit_ trio (lasso, path, point) uses constants 13447, 1553 and
            // 42349. It is separate from the livepage ink_hit_ entries.
            if (uniffi_nv_core_checksum_method_inkpagemodel_hit_lasso() != 13447) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_hit_lasso` checksum `13447`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_hit_lasso() + "`");
                    }
            // hit_path is compared with 1553.
            if (uniffi_nv_core_checksum_method_inkpagemodel_hit_path() != 1553) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_hit_path` checksum `1553`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_hit_path() + "`");
                    }
            // hit_point is compared with 42349.
            if (uniffi_nv_core_checksum_method_inkpagemodel_hit_point() != 42349) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_hit_point` checksum `42349`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_hit_point() + "`");
                    }
            // paste is compared with 12144.
            if (uniffi_nv_core_checksum_method_inkpagemodel_paste() != 12144) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_paste` checksum `12144`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_paste() + "`");
                    }
            // redo is compared with 19328.
            if (uniffi_nv_core_checksum_method_inkpagemodel_redo() != 19328) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_redo` checksum `19328`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_redo() + "`");
                    }
            // reset is compared with 7964.
            if (uniffi_nv_core_checksum_method_inkpagemodel_reset() != 7964) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_reset` checksum `7964`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_reset() + "`");
                    }
            // restyle is compared with 50565.
            if (uniffi_nv_core_checksum_method_inkpagemodel_restyle() != 50565) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_restyle` checksum `50565`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_restyle() + "`");
                    }
            // selection_bounds is compared with 23960.
            if (uniffi_nv_core_checksum_method_inkpagemodel_selection_bounds() != 23960) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_selection_bounds` checksum `23960`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_selection_bounds() + "`");
                    }
            // send_to_back is compared with 34789.
            if (uniffi_nv_core_checksum_method_inkpagemodel_send_to_back() != 34789) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_send_to_back` checksum `34789`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_send_to_back() + "`");
                    }
            // set_entry is compared with 47532.
            if (uniffi_nv_core_checksum_method_inkpagemodel_set_entry() != 47532) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_set_entry` checksum `47532`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_set_entry() + "`");
                    }
            // strokes is compared with 14563.
            if (uniffi_nv_core_checksum_method_inkpagemodel_strokes() != 14563) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_strokes` checksum `14563`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_strokes() + "`");
                    }
            // svg is compared with 43754.
            if (uniffi_nv_core_checksum_method_inkpagemodel_svg() != 43754) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_svg` checksum `43754`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_svg() + "`");
                    }
            // transform and translate are distinct entries with constants 12020 and 63095.
            if (uniffi_nv_core_checksum_method_inkpagemodel_transform() != 12020) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_transform` checksum `12020`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_transform() + "`");
                    }
            // translate is compared with 63095.
            if (uniffi_nv_core_checksum_method_inkpagemodel_translate() != 63095) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_translate` checksum `63095`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_translate() + "`");
                    }
            // triangles is compared with 35407.
            if (uniffi_nv_core_checksum_method_inkpagemodel_triangles() != 35407) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_triangles` checksum `35407`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_triangles() + "`");
                    }
            // undo is compared with 13634. It is the last inkpagemodel entry.
            if (uniffi_nv_core_checksum_method_inkpagemodel_undo() != 13634) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_inkpagemodel_undo` checksum `13634`, library returned `" + uniffi_nv_core_checksum_method_inkpagemodel_undo() + "`");
                    }
            // tokenlistener on_token_rotated is compared with 48579. It is the last method entry
            // before the constructors.
            if (uniffi_nv_core_checksum_method_tokenlistener_on_token_rotated() != 48579) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_method_tokenlistener_on_token_rotated` checksum `48579`, library returned `" + uniffi_nv_core_checksum_method_tokenlistener_on_token_rotated() + "`");
                    }
            // Constructors are checked last, so a mismatch in any method entry above is reported
            // before one in core_new.
            if (uniffi_nv_core_checksum_constructor_core_new() != 25322) {
                        // The message still reads "expected function" for a constructor, because
                        // every entry uses the same template.
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_constructor_core_new` checksum `25322`, library returned `" + uniffi_nv_core_checksum_constructor_core_new() + "`");
                    }
            // core_with_store is compared with 52483, separate from core_new's 25322.
            if (uniffi_nv_core_checksum_constructor_core_with_store() != 52483) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_constructor_core_with_store` checksum `52483`, library returned `" + uniffi_nv_core_checksum_constructor_core_with_store() + "`");
                    }
            // editorsession open and open_live are distinct constructors with constants 64502 and
            // 50244.
            if (uniffi_nv_core_checksum_constructor_editorsession_open() != 64502) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_constructor_editorsession_open` checksum `64502`, library returned `" + uniffi_nv_core_checksum_constructor_editorsession_open() + "`");
                    }
            // open_live is compared with 50244.
            if (uniffi_nv_core_checksum_constructor_editorsession_open_live() != 50244) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_constructor_editorsession_open_live` checksum `50244`, library returned `" + uniffi_nv_core_checksum_constructor_editorsession_open_live() + "`");
                    }
            // inkstrokebuilder new and with_smoothing are separate constructors with constants
            // 41664 and 3341.
            if (uniffi_nv_core_checksum_constructor_inkstrokebuilder_new() != 41664) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_constructor_inkstrokebuilder_new` checksum `41664`, library returned `" + uniffi_nv_core_checksum_constructor_inkstrokebuilder_new() + "`");
                    }
            // Final check. If with_smoothing matches 3341, the method returns normally, meaning
            // every entry listed above matched its constant.
            if (uniffi_nv_core_checksum_constructor_inkstrokebuilder_with_smoothing() != 3341) {
                        throw new UniffiContractChecksumException("Jalrivio.Native: uniffi bindings expected function `uniffi_nv_core_checksum_constructor_inkstrokebuilder_with_smoothing` checksum `3341`, library returned `" + uniffi_nv_core_checksum_constructor_inkstrokebuilder_with_smoothing() + "`");
                    }
        }
    }
}
